// The replacement of the EvroTro REST server (a stand-in): starts it on --urls / ASPNETCORE_URLS, else http://localhost:5080.
EvroTroServer.ServerHost.Build(args, null).Run();
