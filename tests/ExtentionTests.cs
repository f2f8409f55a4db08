/*
 * Checks that units set on two channels of one database each read back unchanged, and that both
 * calls throw on a zero handle.
 */
using Ixritra.Core.Interface.Voxi;
using Xunit;

public class ExtentionTests
{
    [Fact]
    public void UnitsSetOnEachChannelAreReadBack()
    {
        IDB db = new IDB(1);
        IChannel first = new SymbolImplementation(db, 1), second = new SymbolImplementation(db, 2);
        first.SetUnits("°C");
        second.SetUnits("nT");
        Assert.Equal("°C", first.GetUnits());
        Assert.Equal("nT", second.GetUnits());
    }

    [Fact]
    public void NullDatabaseThrowsUnmanagedException()
    {
        // A zero handle is expected to make both SetUnits and GetUnits throw UnmanagedException.
        IChannel channel = new SymbolImplementation(new IDB(0), 1);
        Assert.Throws<UnmanagedException>(() => channel.SetUnits("nT"));
        Assert.Throws<UnmanagedException>(() => channel.GetUnits());
    }
}
