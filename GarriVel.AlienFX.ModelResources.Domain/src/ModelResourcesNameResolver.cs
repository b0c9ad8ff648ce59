/*
 * Derives a model's resource assembly name from the model and the identity of this assembly.
 */
using System;
using System.Reflection;

namespace GarriVel.AlienFX.ModelResources.Domain
{

    public class ModelResourcesNameResolver
    {
        public static string GetModelResourceAssemblyName(string model)
        {
            var domainResourceAssemblyFullName = Assembly.GetExecutingAssembly().FullName;
            var assemblyName = GetModelResourceAssemblyNameWithoutExtension(model);
            // For model M17x, this gives AlienFX.ModelResources.M17x followed by this assembly's
            // full name from the comma before Version onward, so the resource assembly must match
            // that version, culture and key token to load.
            var resourceAssemblyName = string.Format("{0}{1}", assemblyName, domainResourceAssemblyFullName.Substring(domainResourceAssemblyFullName.IndexOf(", Version=", StringComparison.InvariantCultureIgnoreCase)));

            return resourceAssemblyName;
        }

        public static string GetModelResourceAssemblyNameWithoutExtension(string model)
        {
            return string.Format("AlienFX.ModelResources.{0}", model);
        }
    }
}
