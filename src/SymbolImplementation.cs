using System;
using System.Threading;

namespace Ixritra.Core.Interface.Voxi
{
    /// <summary>A channel of a database; Extention gives it its units.</summary>
    public interface IChannel { }

    /// <summary>Holds the engine's database handle.</summary>
    public class IDB
    {
        private readonly IntPtr handle;

        public IDB(IntPtr handle) => this.handle = handle;

        public IntPtr pGetInternal() => handle;
    }

    /// <summary>A symbol of a database, with one reader/writer lock of its own.</summary>
    public class SymbolImplementation : IChannel
    {
        internal readonly IDB idb;
        internal readonly int symbolID;
        private readonly ReaderWriterLockSlim symbolLock = new ReaderWriterLockSlim();

        public SymbolImplementation(IDB idb, int symbolID)
        {
            this.idb = idb;
            this.symbolID = symbolID;
        }

        internal void ReadLockAndDo(Action action)
        {
            symbolLock.EnterReadLock();
            try { action(); }
            finally { symbolLock.ExitReadLock(); }
        }

        internal void ReadWriteLockAndDo(Action action)
        {
            symbolLock.EnterWriteLock();
            try { action(); }
            finally { symbolLock.ExitWriteLock(); }
        }
    }

    /// <summary>An engine call that failed; the message names the call.</summary>
    public class UnmanagedException : Exception
    {
        public UnmanagedException(string message) : base(message) { }
    }
}
