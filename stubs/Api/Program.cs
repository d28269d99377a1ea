// Stand-in for the collection and catalogue web service: `dotnet run --project stubs/Api -- --urls http://127.0.0.1:5080`
using Microsoft.Extensions.Hosting;

var server = BrisaTec.ApiStandIn.ApiServer.Start(args);
server.WaitForShutdown();
