/*
 * Generic CRUD contract keyed by integer ID, plus a composable IQueryable; the EF implementation
 * rejects both deletes.
 */
using System.Collections.Generic;
using System.Linq;

namespace AutoSearchModel.DB.Repositories.Interfaces { 
    public interface IBaseRepository<T> where T:class
    {
        T Create(T entity);
        T GetByID(int ID);
        IEnumerable<T> GetAll();
        void Update(T entity);
        void Delete(T entity);
        void Delete(int ID);
        IQueryable<T> Query { get; }
    }
}
