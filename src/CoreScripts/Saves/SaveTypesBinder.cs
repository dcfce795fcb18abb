using System;
using System.Collections.Generic;
using System.Linq;
using Dordevel.Time_Management.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace CoreScripts.Saves
{
    /// <summary>
    /// Lets the type names in a save build only the game's own types, the saved timers, and arrays,
    /// lists and sets of them; any other type that an edited save names is refused.
    /// </summary>
    public class SaveTypesBinder : DefaultSerializationBinder
    {
        private static readonly string[] SaveAssemblies =
        {
            typeof(SaveTypesBinder).Assembly.GetName().Name,
            typeof(TimerObject).Assembly.GetName().Name,
            typeof(List<>).Assembly.GetName().Name,
            typeof(HashSet<>).Assembly.GetName().Name
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // The assembly is checked before anything is loaded from it.
            var type = SaveAssemblies.Contains(assemblyName) ? base.BindToType(assemblyName, typeName) : null;
            if (type == null || !IsSaveType(type))
            {
                throw new JsonSerializationException($"Type {typeName}, {assemblyName} is not a save type");
            }

            return type;
        }

        private static bool IsSaveType(Type type)
        {
            if (type.IsArray) return IsSaveType(type.GetElementType());

            if (type.IsGenericType)
            {
                var definition = type.GetGenericTypeDefinition();
                return (definition == typeof(List<>) || definition == typeof(HashSet<>)) && type.GetGenericArguments().All(IsSaveType);
            }

            return type.IsPrimitive || type.Assembly == typeof(SaveTypesBinder).Assembly || type == typeof(TimerObject);
        }
    }
}
