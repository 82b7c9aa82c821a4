// A small stand-in for Npoi.Mapper written for this project: builds the classes that
// untyped (dynamic) rows are read into, one public object-typed property per header,
// so that callers can reach the cells both through `dynamic` and through reflection.
using System.Reflection;
using System.Reflection.Emit;

namespace Npoi.Mapper
{
    internal static class RowType
    {
        private static readonly ModuleBuilder Module = AssemblyBuilder
            .DefineDynamicAssembly(new AssemblyName("Npoi.Mapper.Rows"), AssemblyBuilderAccess.Run)
            .DefineDynamicModule("Npoi.Mapper.Rows");
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();

        /// <summary>Returns a class with a settable object property for each of the names.</summary>
        public static Type For(IList<string> names)
        {
            string key = string.Join("\u0001", names);
            lock (Types)
            {
                if (Types.TryGetValue(key, out Type known))
                    return known;
                TypeBuilder type = Module.DefineType("Row" + Types.Count, TypeAttributes.Public | TypeAttributes.Class);
                type.DefineDefaultConstructor(MethodAttributes.Public);
                foreach (string name in names)
                {
                    FieldBuilder field = type.DefineField("_" + name, typeof(object), FieldAttributes.Private);
                    PropertyBuilder property = type.DefineProperty(name, PropertyAttributes.None, typeof(object), null);
                    const MethodAttributes accessor = MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig;

                    MethodBuilder get = type.DefineMethod("get_" + name, accessor, typeof(object), Type.EmptyTypes);
                    ILGenerator il = get.GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldfld, field);
                    il.Emit(OpCodes.Ret);
                    property.SetGetMethod(get);

                    MethodBuilder set = type.DefineMethod("set_" + name, accessor, null, new[] { typeof(object) });
                    il = set.GetILGenerator();
                    il.Emit(OpCodes.Ldarg_0);
                    il.Emit(OpCodes.Ldarg_1);
                    il.Emit(OpCodes.Stfld, field);
                    il.Emit(OpCodes.Ret);
                    property.SetSetMethod(set);
                }
                Type built = type.CreateTypeInfo().AsType();
                Types[key] = built;
                return built;
            }
        }
    }
}
