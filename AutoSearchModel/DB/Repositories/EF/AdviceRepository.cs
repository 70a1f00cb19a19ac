/*
 * Stores and searches car advices through the context of the base class. Create and AddRange
 * replace Mark and Model with the stored rows and add one to the mark's AdviceCount before saving.
 * Details loads related rows one query at a time, and the search methods eager-load Img, Mark and
 * Model.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoSearchModel.DB.Repositories.Interfaces;

namespace AutoSearchModel.DB.Repositories.EF { 
    public class AdviceRepository : BaseRepositoryEF<AutoItemAdvice>, IAdviceRepository
    {
        public override AutoItemAdvice Create(AutoItemAdvice entity)
        {
            // Find returns the tracked stored row, so EF links to it instead of inserting a copy.
            // Both IDs must exist, or Mark becomes null and the count update throws.
            entity.Mark = db.Set<AutoMark>().Find(entity.Mark.ID);
            entity.Model = db.Set<AutoModel>().Find(entity.Model.ID);
            entity.Mark.AdviceCount += 1;
            db.Set<AutoItemAdvice>().Add(entity);
            db.SaveChanges();
            return entity;
        }

        public AutoItemAdvice Details(int ID)
        {
            AutoItemAdvice res = GetByID(ID);
            // Each Load runs its own query. Details must be loaded before its Images collection
            // can be loaded.
            db.Entry<AutoItemAdvice>(res).Reference(x => x.Img).Load();
            db.Entry<AutoItemAdvice>(res).Reference(x=>x.Mark).Load();
            db.Entry<AutoItemAdvice>(res).Reference(x => x.Model).Load();
            db.Entry<AutoItemAdvice>(res).Reference(x => x.Details).Load();
            db.Entry<AutoItemDetails>(res.Details).Collection(x => x.Images).Load();
            return res;
        }

        public IEnumerable<AutoItemAdvice> GetByAutomodel(int automodel)
        {
            // The query is deferred and untracked: it runs only when enumerated, and this context
            // does not save edits made to its results.
            return db.Advices.Include(x => x.Img).Include(x => x.Mark).Include(x => x.Model).AsNoTracking().Where(x => x.Model.ID == automodel);
        }

        public IEnumerable<AutoItemAdvice> Find(SearchPattern ptrn)
        {
            // Changes the caller's pattern in place. A YearTo of 0 or below YearFrom becomes the
            // current year; for example, From 2010 and To 0 gives To = current year.
            ptrn.YearTo = ptrn.YearFrom <= ptrn.YearTo && ptrn.YearTo != 0 ? ptrn.YearTo : DateTime.Now.Year;

            // A null ModelID searches the whole mark; any other value ignores MarkID. ToArray runs
            // the database query here, so the price and mileage filters below run in memory.
            IEnumerable<AutoItemAdvice> res = ptrn.ModelID == null ?
            db.Advices.Include(x => x.Img).Include(x => x.Mark).Include(x => x.Model).Where(x => x.Mark.ID == ptrn.MarkID && (x.Year >= ptrn.YearFrom && x.Year <= ptrn.YearTo)).ToArray() :
            db.Advices.Include(x => x.Img).Include(x => x.Mark).Include(x => x.Model).Where(x => x.Model.ID == ptrn.ModelID && (x.Year >= ptrn.YearFrom && x.Year <= ptrn.YearTo)).ToArray();
            // Both price bounds always apply, so the caller must set PriceTo.
            res = res.Where(x => x.Price >= ptrn.PriceFrom && x.Price <= ptrn.PriceTo);
            // An upper mileage bound below the lower one is dropped; for example, From 50000 and
            // To 0 keeps every advice with mileage of 50000 or more.
            if (ptrn.ExpluatationTo < ptrn.ExpluatationFrom)
                res = res.Where(x => x.Exploitation >= ptrn.ExpluatationFrom);
            else
                res = res.Where(x => x.Exploitation >= ptrn.ExpluatationFrom && x.Exploitation <= ptrn.ExpluatationTo);

            return res;
        }

        public void AddRange(IEnumerable<AutoItemAdvice> advices)
        {
            // One SaveChanges after the loop writes the whole batch, including one count increment
            // per advice.
            foreach(AutoItemAdvice x in advices)
            {
                x.Mark = db.Set<AutoMark>().Find(x.Mark.ID);
                x.Model = db.Set<AutoModel>().Find(x.Model.ID);
                x.Mark.AdviceCount += 1;
                db.Set<AutoItemAdvice>().Add(x);
            }
            db.SaveChanges();
        }
    }
}
