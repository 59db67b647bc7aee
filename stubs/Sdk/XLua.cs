// Stand-in for XLua's LuaEnv, as called by src/CheckUpdateMag.cs (new LuaEnv(), DoString(chunk,
// chunkName, env), Dispose). It hands on to the MoonSharp package: DoString runs real Lua in one
// MoonSharp Script per LuaEnv, with the standard libraries; Lua's print goes to Debug.Log. A Lua
// error surfaces as MoonSharp's InterpreterException. LuaTable wraps a Lua table (a table that a
// chunk returns, or an env for DoString).
using System;
using MoonSharp.Interpreter;
using UnityEngine;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        private Script script;

        public LuaEnv()
        {
            script = new Script(CoreModules.Preset_Complete);
            script.Options.DebugPrint = s => Debug.Log("LUA: " + s);
        }

        // Runs the chunk (in env's table if given, else the globals) and gives back what it returns.
        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            if (script == null) throw new ObjectDisposedException(nameof(LuaEnv));
            DynValue result = script.DoString(chunk, env?.table, chunkName);
            if (result == null || result.IsVoid()) return new object[0];
            if (result.Type == DataType.Tuple)
            {
                object[] values = new object[result.Tuple.Length];
                for (int i = 0; i < values.Length; i++) values[i] = ToObject(result.Tuple[i]);
                return values;
            }
            return new[] { ToObject(result) };
        }

        public void Dispose()
        {
            script = null;
        }

        private static object ToObject(DynValue value)
        {
            if (value.Type == DataType.Table) return new LuaTable(value.Table);
            return value.ToObject();
        }
    }

    public class LuaTable
    {
        internal readonly Table table;

        internal LuaTable(Table table) { this.table = table; }
    }
}
