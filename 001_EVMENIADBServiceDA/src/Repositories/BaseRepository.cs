/*
 * Repositories that read and write the database through the DataContext, one per entity type, all
 * built on the generic BaseRepository. Each method opens its own DataContext and disposes it
 * before returning, so no context or change tracking is shared between calls. Queries are run to a
 * list or a single entity while the context is still open. Entities passed back into Update or
 * Remove have no tracking context, which is why those methods mark or attach them again first.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using EVMENIA.DBService.DA.EF;
using GarviLix.Share.Helpers;

namespace EVMENIA.DBService.DA.Repositories
{
    /// <summary>
    /// Generic data access for any mapped entity type T, used directly or through the thin
    /// subclasses below.
    /// </summary>
    public class BaseRepository<T> where T : class
    {
        #region Methods
        public virtual IEnumerable<T> GetSorted()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The filter is a Func rather than an Expression, so Where binds to Enumerable.Where:
        /// every row of the set is read and then filtered in memory.
        /// </summary>
        public IEnumerable<T> GetAll(Func<T, bool> query)
        {
            using var ctx = new DataContext();
            return ctx.Set<T>().Where(query).ToList();
        }

        /// <summary>
        /// Returns the first match, or null when none matches; further matches are ignored.
        /// </summary>
        public virtual T GetSingle(Expression<Func<T, bool>> where)
        {
            using var ctx = new DataContext();
            return ctx.Set<T>().FirstOrDefault(where);
        }

        public virtual T GetSingleNoTracking(Expression<Func<T, bool>> where)
        {
            using var ctx = new DataContext();
            return ctx.Set<T>().AsNoTracking().FirstOrDefault(where);
        }
        /// <summary>
        /// Same as GetSingleNoTracking, but the query runs asynchronously and is awaited before the
        /// context is disposed.
        /// </summary>
        public virtual async Task<T> GetSingleNoTrackingAsync(Expression<Func<T, bool>> where)
        {
            using var ctx = new DataContext();
            return await ctx.Set<T>().AsNoTracking().FirstOrDefaultAsync(where);
        }

        public virtual List<T> GetAll()
        {
            using var ctx = new DataContext();
            return ctx.Set<T>().ToList();
        }

        public virtual async Task<IEnumerable<T>> GetAllAsync()
        {
            using var ctx = new DataContext();
            return await ctx.Set<T>().ToListAsync();
        }

        public virtual IEnumerable<T> GetAllNoTracking()
        {
            using var ctx = new DataContext();
            return ctx.Set<T>().AsNoTracking().ToList();
        }

        public virtual async Task<IEnumerable<T>> GetAllNoTrackingAsync()
        {
            using var ctx = new DataContext();
            return await ctx.Set<T>().AsNoTracking().ToListAsync();
        }

        /// <summary>
        /// Includes are added first, then the filter, then the ordering, and ToList runs the whole
        /// query while the context is open. With no arguments it returns every row, like GetAll.
        /// </summary>
        public IEnumerable<T> Get(
            Expression<Func<T, bool>> filter = null,
            Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null,
            params Expression<Func<T, object>>[] includes)
        {
            using var ctx = new DataContext();
            IQueryable<T> query = ctx.Set<T>();

            foreach (var include in includes)
                query = query.Include(include);

            if (filter != null)
                query = query.Where(filter);

            if (orderBy != null)
                query = orderBy(query);

            return query.ToList();
        }

        public async Task<T> FindNoTrackingAsync(int id)
        {
            using var ctx = new DataContext();
            // Find looks in the context's cache before the database; the context here is new, so
            // the lookup goes to the database. The id must match a single int primary key on T.
            return await ctx.Set<T>().FindAsync(id);
        }

        public async Task<T> FindAsync(int id)
        {
            using var ctx = new DataContext();
            return await ctx.Set<T>().FindAsync(id);
        }

        public T FindNoTracking(int id)
        {
            using var ctx = new DataContext();
            return ctx.Set<T>().Find(id);
        }

        /// <summary>
        /// SingleOrDefaultAsync returns null when nothing matches and throws when more than one row
        /// matches, unlike GetSingle.
        /// </summary>
        public async Task<T> GetSingleAsync(
            Expression<Func<T, bool>> where
        )
        {
            using var ctx = new DataContext();
            return await ctx.Set<T>().SingleOrDefaultAsync(where);
        }

        /// <summary>
        /// Setting the state to Modified attaches the detached item and marks all its properties as
        /// changed. SaveChangesAsync returns the number of entries written, so 1 gives true and 0
        /// gives false.
        /// </summary>
        public virtual async Task<bool> UpdateAsync(T item)
        {
            var queryResult = 0;
            using (var ctx = new DataContext())
            {
                ctx.Entry(item).State = EntityState.Modified;
                queryResult = await ctx.SaveChangesAsync();
            }
            return queryResult > 0;
        }

        /// <summary>
        /// All items are marked first and saved by one SaveChanges call. An empty array saves
        /// nothing.
        /// </summary>
        public virtual void Update(params T[] items)
        {
            using var ctx = new DataContext();
            foreach (var item in items)
            {
                ctx.Entry(item).State = EntityState.Modified;
            }
            ctx.SaveChanges();
        }

        public void Remove(params T[] items)
        {
            using (var ctx = new DataContext())
            {
                foreach (var item in items)
                {
                    // Remove needs a tracked entity, so a detached item is attached before it is
                    // marked for deletion.
                    CheckEntityState(ctx, item);
                    ctx.Set<T>().Remove(item);
                }
                ctx.SaveChanges();
            }
        }

        public async Task<bool> AddAsync(T item)
        {
            var queryResult = 0;
            using (var ctx = new DataContext())
            {
                // SaveChangesAsync counts every entry written, including related entities added
                // with the item, so any count above zero means success.
                ctx.Set<T>().Add(item);
                queryResult = await ctx.SaveChangesAsync();
            }
            return queryResult > 0;
        }
        #endregion

        #region Pivate
        /// <summary>
        /// Attaches the item to ctx only when the context is not tracking it yet; an entity it
        /// already tracks keeps its current state.
        /// </summary>
        protected void CheckEntityState(DataContext ctx, T item)
        {
            // When entity come from the inside Of app - detached mod.
            if (ctx.Entry(item).State == EntityState.Detached)
            {
                ctx.Set<T>().Attach(item);
            }
        }

        /// <summary>
        /// Same check for any entity type K, so related entities of other types can be attached to
        /// the same context.
        /// </summary>
        protected void CheckEntityState<K>(DataContext ctx, K item) where K : class
        {
            if (ctx.Entry(item).State == EntityState.Detached)
            {
                ctx.Set<K>().Attach(item);
            }
        }
        #endregion
    }
}
