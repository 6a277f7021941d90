// Stand-in for the launcher's account, entitlement and content servers, so the launcher and its tests
// can run here. Memory only: accounts and entitlements are lost when it stops. Nobody owns a game:
// no route grants one; only a test's own call on BackendStore does.
using System.Security.Cryptography;
using BRITEVEX.Backend.Contracts;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSingleton<BackendStore>();
var app = builder.Build();
var contentFolder = app.Configuration["ContentFolder"] ?? Path.Combine(app.Environment.ContentRootPath, "content");

app.MapPost("/accounts/register", (AccountRequest request, BackendStore store) =>
{
    if (string.IsNullOrEmpty(request.LoginId) || string.IsNullOrEmpty(request.Password))
    {
        return Results.Text("아이디와 비밀번호를 입력하세요", statusCode: 400);
    }

    var userName = string.IsNullOrWhiteSpace(request.DisplayName) ? request.LoginId : request.DisplayName;
    var identity = store.Register(request.LoginId, request.Password, userName);
    return identity is null ? Results.Text("이미 사용 중인 아이디입니다", statusCode: 409) : Results.Ok(identity);
});

app.MapPost("/accounts/login", (AccountRequest request, BackendStore store) =>
{
    var identity = store.Login(request.LoginId ?? string.Empty, request.Password ?? string.Empty);
    return identity is null ? Results.Text("아이디 또는 비밀번호가 올바르지 않습니다", statusCode: 401) : Results.Ok(identity);
});

app.MapPost("/accounts/guest", (AccountRequest request, BackendStore store) =>
    string.IsNullOrEmpty(request.IdentifyCode)
        ? Results.Text("식별 코드를 입력하세요", statusCode: 400)
        : Results.Ok(store.Guest(request.IdentifyCode)));

app.MapGet("/entitlements/{userId}", (long userId, BackendStore store) => store.EntitlementsOf(userId));

app.MapGet("/content/{gameId}/{channel}/manifest.json", (string gameId, string channel) =>
{
    var folder = Path.Combine(contentFolder, gameId, channel);
    if (!Directory.Exists(folder))
    {
        return Results.NotFound();
    }

    var files = Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories)
        .Select(file => new
        {
            Path = Path.GetRelativePath(folder, file).Replace('\\', '/'),
            Sha256 = Convert.ToHexString(SHA256.HashData(File.ReadAllBytes(file))),
        });
    return Results.Ok(new { Files = files });
});

app.MapGet("/content/{gameId}/{channel}/{**path}", (string gameId, string channel, string path) =>
{
    var file = Path.GetFullPath(Path.Combine(contentFolder, gameId, channel, path));
    return File.Exists(file) ? Results.File(file) : Results.NotFound();
});

app.Run();

public sealed record AccountRequest(string? LoginId, string? Password, string? DisplayName, string? IdentifyCode);
