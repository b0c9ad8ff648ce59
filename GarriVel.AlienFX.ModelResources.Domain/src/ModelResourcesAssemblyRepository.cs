/*
 * Loads model resource assemblies and caches them in one static dictionary keyed by model name,
 * shared by both overloads. Load failures are swallowed, return null and are not cached, so they
 * are tried again on the next call.
 */
using System.Collections.Generic;
namespace GarriVel.AlienFX.ModelResources.Domain
{
    using System.Reflection;

    public class ModelResourcesAssemblyRepository
    {
        private static readonly Dictionary<string, Assembly> assemblies = new Dictionary<string, Assembly>();

        public static Assembly GetModelResourceAssembly(string model)
        {
            // A null model throws ArgumentNullException here, outside the try.
            if (assemblies.ContainsKey(model))
            {
                return assemblies[model];
            }

            Assembly resourceAssembly = null;

            try
            {
                var assemblyName = ModelResourcesNameResolver.GetModelResourceAssemblyName(model);
                resourceAssembly = Assembly.Load(assemblyName);
                assemblies.Add(model, resourceAssembly);
            }
            catch
            {
            }

            return resourceAssembly;
        }

        public static Assembly GetModelResourceAssembly(string model, string fileName)
        {
            // A model already cached by either overload returns that assembly without looking at
            // fileName.
            if (assemblies.ContainsKey(model))
            {
                return assemblies[model];
            }

            Assembly resourceAssembly = null;

            try
            {
                resourceAssembly = Assembly.LoadFrom(fileName);
                assemblies.Add(model, resourceAssembly);
            }
            catch
            {
            }

            return resourceAssembly;
        }
    }
}
