/*
 * Generic EF repository. Each instance owns its own AutoSearchDbContext, creates and seeds the
 * database when it is missing, and saves right after every Create or Update. Both Delete overloads
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoSearchModel.DB.Repositories.Interfaces;

namespace AutoSearchModel.DB.Repositories.EF { 
    public class BaseRepositoryEF<T> : IBaseRepository<T> where T: class
    {
        protected AutoSearchDbContext db;

        public BaseRepositoryEF()
        {
            this.db = new AutoSearchDbContext();
            // Seeding runs only when this call creates the database, so FillDb runs once per
            // database.
            if (!db.Database.Exists())
            {
                db.Database.CreateIfNotExists();
                db.FillDb();
            }
        }

        public virtual T GetByID(int ID)
        {
            // Returns the tracked entity, or null when no row has that key.
            return db.Set<T>().Find(ID);
        }        

        public virtual T Create(T entity)
        {
            db.Set<T>().Add(entity);
            db.SaveChanges();
            return entity;
        }

        public virtual IEnumerable<T> GetAll()
        {
            // Returns the DbSet itself, so the query runs again each time it is enumerated.
            return db.Set<T>();
        }

        public virtual void Update(T entity)
        {
            // Marking the entity Modified attaches it if it is detached and writes every scalar
            // column, not only the changed ones.
            db.Entry<T>(entity).State = System.Data.Entity.EntityState.Modified;
            db.SaveChanges();
        }

        public virtual void Delete(T entity)
        {
            throw new NotSupportedException();
        }

        public virtual void Delete(int ID)
        {
            throw new NotSupportedException();
        }

        public IQueryable<T> Query
        {
            get
            {
                return db.Set<T>().AsQueryable();
            }
        }
    }
}
