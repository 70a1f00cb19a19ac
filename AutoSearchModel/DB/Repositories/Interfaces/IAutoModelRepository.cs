/*
 * Model repository contract that adds listing models by mark ID.
 */
using System.Collections.Generic;

namespace AutoSearchModel.DB.Repositories.Interfaces { 
    public interface IAutoModelRepository: IBaseRepository<AutoModel>
    {
        IEnumerable<AutoModel> GetByMark(int MarkID);
    }
}
