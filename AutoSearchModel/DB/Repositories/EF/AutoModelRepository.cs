/*
 * Repository for car models: it lists the models of a mark and creates models linked to their
 * stored mark.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoSearchModel.DB.Repositories.Interfaces;

namespace AutoSearchModel.DB.Repositories.EF { 
    public class AutoModelRepository : BaseRepositoryEF<AutoModel>, IAutoModelRepository
    {
        public override AutoModel Create(AutoModel entity)
        {
            // Swaps in the tracked mark so EF links to the existing row; base.Create then adds the
            // model and saves.
            entity.Mark = db.Set<AutoMark>().Find(entity.Mark.ID);
            db.SaveChanges();
            return base.Create(entity);
        }

        public IEnumerable<AutoModel> GetByMark(int MarkID)
        {
            return db.Models.Where(x => x.Mark.ID == MarkID);
        }
    }
}
