/*
 * Provides asynchronous create, read, update and delete operations for any entity set of one data
 * context type. Each method creates its own context and disposes it on return, so calls share no
 * state and returned entities come back detached. Reads are loaded into lists before disposal.
 * Writes add or attach the given entities to the fresh context and commit them in one
 * SaveChangesAsync call.
 */
using System.Collections.Generic;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace EVMENIA.Service.DA.Repositories
{
    public class GenericRepository<T> where T : class
    {
        public virtual async Task<IEnumerable<T>> GetAllAsync()
        {
            using (var ctx = new EF.GarviLixDataContext())
            {
                return await ctx.Set<T>().ToListAsync();
            }
        }

        public virtual async Task<T> GetByIdAsync(object id)
        {
            using (var ctx = new EF.GarviLixDataContext())
            {
                // The id goes in as the single key value, so this suits entities with a one-column
                // key. FindAsync returns null when no row has that key.
                return await ctx.Set<T>().FindAsync(id);
            }
        }

        public virtual async Task<IEnumerable<T>> FindAsync(Expression<Func<T, bool>> predicate)
        {
            using (var ctx = new EF.GarviLixDataContext())
            {
                // The predicate is an expression tree, so Entity Framework turns it into SQL
                // instead of filtering in memory.
                return await ctx.Set<T>().Where(predicate).ToListAsync();
            }
        }

        public virtual async Task<T> SingleOrDefaultAsync(Expression<Func<T, bool>> predicate)
        {
            using (var ctx = new EF.GarviLixDataContext())
            {
                // Returns null when nothing matches and throws when more than one row matches.
                return await ctx.Set<T>().SingleOrDefaultAsync(predicate);
            }
        }

        public virtual async Task AddAsync(T entity)
        {
            if (entity is null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            using (var ctx = new EF.GarviLixDataContext())
            {
                ctx.Set<T>().Add(entity);
                await ctx.SaveChangesAsync();
            }
        }

        public virtual async Task AddRangeAsync(IEnumerable<T> entities)
        {
            if (entities is null)
            {
                throw new ArgumentNullException(nameof(entities));
            }

            using (var ctx = new EF.GarviLixDataContext())
            {
                ctx.Set<T>().AddRange(entities);
                await ctx.SaveChangesAsync();
            }
        }

        public virtual async Task UpdateAsync(T entity)
        {
            if (entity is null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            using (var ctx = new EF.GarviLixDataContext())
            {
                // Marking the detached entity Modified attaches it and makes the save update all
                // of its mapped columns, not only the changed ones.
                ctx.Entry(entity).State = EntityState.Modified;
                await ctx.SaveChangesAsync();
            }
        }

        public virtual async Task RemoveAsync(T entity)
        {
            if (entity is null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            using (var ctx = new EF.GarviLixDataContext())
            {
                // Setting Deleted attaches the detached entity so the delete is issued by its key.
                ctx.Entry(entity).State = EntityState.Deleted;
                await ctx.SaveChangesAsync();
            }
        }

        public virtual async Task RemoveRangeAsync(IEnumerable<T> entities)
        {
            if (entities is null)
            {
                throw new ArgumentNullException(nameof(entities));
            }

            using (var ctx = new EF.GarviLixDataContext())
            {
                // The entities come detached from other contexts, so they are attached to this
                // fresh one before RemoveRange marks them deleted.
                foreach (var entity in entities)
                    ctx.Set<T>().Attach(entity);
                ctx.Set<T>().RemoveRange(entities);
                await ctx.SaveChangesAsync();
            }
        }
    }
}
