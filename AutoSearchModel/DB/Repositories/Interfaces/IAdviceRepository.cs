/*
 * Advice repository contract: bulk insert, search by pattern, one fully loaded advice, and listing
 * by model ID.
 */
using System.Collections.Generic;

namespace AutoSearchModel.DB.Repositories.Interfaces { 
    public interface IAdviceRepository: IBaseRepository<AutoItemAdvice>
    {
        void AddRange(IEnumerable<AutoItemAdvice> advices);
        IEnumerable<AutoItemAdvice> Find(SearchPattern ptrn);
        AutoItemAdvice Details(int ID);
        IEnumerable<AutoItemAdvice> GetByAutomodel(int automodel);
    }
}
