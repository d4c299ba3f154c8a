using System.Linq;

namespace GarviLix.Share.Helpers
{
    public static class ObjectHelper
    {
        /// <summary>
        /// Copies each readable property of source to the writable property of target that has
        /// the same name and type; the others are left as they are.
        /// </summary>
        public static void CopyProperties(object source, object target)
        {
            var targetProperties = target.GetType().GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0).ToList();
            foreach (var property in source.GetType().GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var match = targetProperties.FirstOrDefault(p => p.Name == property.Name && p.PropertyType == property.PropertyType);
                match?.SetValue(target, property.GetValue(source));
            }
        }
    }
}
