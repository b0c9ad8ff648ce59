// Stand-in for the COM elevation helper (ICSharpCode.UAC). There is no COM or UAC here: Start makes an object of
// the class that a loaded assembly declares with the class id, as an in-process server would be made.
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace ICSharpCode.UAC
{
    public static class COMElevation
    {
        public static T Start<T>(Guid classId, Guid interfaceId)
        {
            Type server = AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes())
                .FirstOrDefault(type => type.IsClass && typeof(T).IsAssignableFrom(type) && type.GUID == classId
                    && type.GetCustomAttributes(typeof(GuidAttribute), false).Length > 0);
            if (server == null)
                throw new COMException("Class not registered", unchecked((int)0x80040154));
            return (T)Activator.CreateInstance(server);
        }
    }
}
