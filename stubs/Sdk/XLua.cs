// Stand-in for XLua's LuaEnv, as called by src/CheckUpdateMag.cs (new LuaEnv(), DoString(chunk,
// chunkName, null), Dispose). It hands on to the MoonSharp package: DoString runs real Lua in one
// MoonSharp Script per LuaEnv, in its globals, with the standard libraries; Lua's print goes to
// Debug.Log. A Lua error surfaces as MoonSharp's InterpreterException. src gives DoString no env
// table (null), so LuaTable here is only the type of that parameter.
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

        // Runs the chunk in the globals.
        public void DoString(string chunk, string chunkName, LuaTable env)
        {
            if (script == null) throw new ObjectDisposedException(nameof(LuaEnv));
            script.DoString(chunk, null, chunkName);
        }

        public void Dispose()
        {
            script = null;
        }
    }

    public class LuaTable
    {
        private LuaTable() { }
    }
}
