/*
 * Copies public property values from a source object to a target by reflection, using their
 * runtime types rather than T and K, and does nothing if either is null. A source property is
 * skipped if it carries any attribute; otherwise it needs a writable target property with the same
 * name and exact type.
 */
using System;
using System.Linq;
using System.Reflection;
namespace EVMENIA.Model.Core
{
    class PropertyCopier<T, K>
        where T : class
        where K : class
    {
        public static void Copy(T source, K target)
        {
            if (source == null || target == null)
                return;
            var sourceProperties = source.GetType().GetProperties();
            var targetProperties = target.GetType().GetProperties();
            foreach (var property in sourceProperties)
            {
                if (property.CustomAttributes.Count() > 0)
                    continue;
                foreach (var x in targetProperties)
                {
                    if (x.CanWrite && property.Name == x.Name && property.PropertyType == x.PropertyType)
                    {
                        x.SetValue(target, property.GetValue(source));
                        // Stops at the first matching target property, so each source property is
                        // written at most once.
                        break;
                    }

                }

            }
        }
    }
}
