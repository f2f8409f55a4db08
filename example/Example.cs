#:project ../src/Ixritra.Core.Interface.Voxi.csproj
// Sets each argument as the units of a channel of one database, then prints each back.
using Ixritra.Core.Interface.Voxi;

IDB db = new IDB(1);
IChannel[] channels = new IChannel[args.Length];
for (int i = 0; i < args.Length; i++)
    (channels[i] = new SymbolImplementation(db, i)).SetUnits(args[i]);
foreach (IChannel channel in channels)
    Console.WriteLine(channel.GetUnits());
