/*
 * Finds every concrete EntityState subclass in this assembly by reflection and queues it for the
 * content pack.
 */
using System;
using System.Linq;
using System.Reflection;
using EntityStates;

namespace HouseMod.Modules
{
    internal static class States
    {
        internal static void RegisterStates()
        {
            foreach (Type stateType in Assembly.GetExecutingAssembly().GetTypes().Where(t => !t.IsAbstract && typeof(EntityState).IsAssignableFrom(t)))
            {
                ContentPacks.entityStates.Add(stateType);
            }
        }
    }
}
