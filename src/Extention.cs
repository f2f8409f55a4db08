/*
 * Adds extension methods that read and write a channel's "UNITS" setting in a native database
 * through two P/Invoke calls. Each public method casts the channel to SymbolImplementation, runs
 * the native call inside one of the symbol's lock helpers, and passes the symbol's database handle
 * and symbolID. A nonzero native status becomes an UnmanagedException.
 */
using System;
using System.Runtime.InteropServices;


namespace Ixritra.Core.Interface.Voxi 
{
    public static class Extention  {
        #region Public

        /// <summary>
        /// The native getter writes the setting into the caller-supplied UTF-8 buffer `setting`,
        /// sized by settingLength; a return of zero is treated as success.
        /// </summary>
        [DllImport("Ixritra.Core.Interface.Voxi.Swig.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="?DIRECT_sGetRegSymbSetting_DB@@YAFPAXHPBDPAPADH@Z")]
        public static extern short CALL_sGetRegSymbSetting_DB([In] global::System.IntPtr hdb, int symbol, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(global::UTF8StringMarshaler))]  string regEntry, [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(global::UTF8RefStringMarshaler))]  ref global::UTF8RefString setting, int settingLength);

        [DllImport("geoengine.core.dll", CallingConvention=CallingConvention.Cdecl, EntryPoint="?sSetRegSymbSetting_DB@@YAFPAUh_db@@JPBD1@Z")]
        public static extern short CALL_sSetRegSymbSetting_DB([In] global::System.IntPtr db, int symbol, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(global::UTF8StringMarshaler))]  string regentry, [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(global::UTF8StringMarshaler))]  string regvalue);

        /* Channel Units Access/Update */
        public static string GetUnits(this IChannel channel)
        {
            // The explicit cast throws InvalidCastException for any IChannel that is not a
            // SymbolImplementation.
            return LockAndGetChannelUnits((SymbolImplementation)channel);
        }

        public static void SetUnits(this IChannel channel, string value)
        {
            LockAndSetChannelUnits((SymbolImplementation)channel, value);
        }
        #endregion


        #region Private Helpers
        private static string LockAndGetChannelUnits(SymbolImplementation symbol)
        {
            string units = null;

            symbol.ReadLockAndDo(delegate
            {
                units = GetChannelUnits(symbol);
            });

            return units;
        }

        private static void LockAndSetChannelUnits(SymbolImplementation symbol, string units)
        {
            // Writing goes through ReadWriteLockAndDo, while reading in LockAndGetChannelUnits
            // uses ReadLockAndDo.
            symbol.ReadWriteLockAndDo(delegate
            {
                SetChannelUnits(symbol, units);
            });
        }

        private static string GetChannelUnits(SymbolImplementation symbol)
        {
            UTF8RefString units = null;

            try
            {
                // The buffer's Capacity of 1024 is passed as settingLength, giving the native side
                // the size it may fill.
                units = new UTF8RefString(String.Empty, 1024);
                if (CALL_sGetRegSymbSetting_DB(symbol.idb.pGetInternal(), symbol.symbolID, "UNITS", ref units, units.Capacity) != 0)
                    throw new UnmanagedException("IDB.sGetChannelUnits");

                return units.ToString();
            }
            finally
            {
                // The buffer is disposed even when the native call fails; the null check covers a
                // constructor that threw.
                if (units != null) units.Dispose();               
            }
        }

        private static void SetChannelUnits(SymbolImplementation symbol, string units)
        {
            // The units string is marshalled as UTF-8, and any nonzero status raises an exception.
            if (CALL_sSetRegSymbSetting_DB(symbol.idb.pGetInternal(), symbol.symbolID, "UNITS", units)!=0)
                throw new UnmanagedException("IDB.sSetChannelUnits");
        }
        #endregion
    }

    
}
