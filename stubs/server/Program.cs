// Stand-in for the maker's HTTP server, which cannot be had.
StandInServer.Build(args).Run();
