using System.ComponentModel;
using System.Reflection;
using KSeF.Link.Abstraction;
using KSeF.Link.Abstraction.KSeF;
using KSeF.Link.Abstraction.KSeF.Models;
using Microsoft.Extensions.DependencyInjection;

namespace KSeF.Link.KSeF;

public static partial class KsefExtensions
{
    /// <summary>
    /// Główny handler klienta KSeF; połączenia są odnawiane, bo sam handler żyje tyle co proces.
    /// </summary>
    internal static HttpMessageHandler HttpMessageHandlerFactory(IServiceProvider services)
        => new SocketsHttpHandler { PooledConnectionLifetime = TimeSpan.FromMinutes(5) };

    /// <summary>
    /// Treść odpowiedzi text/csv jako bajty UTF-8.
    /// </summary>
    internal static byte[] ParseCsv(this string text) => text.GetBytes();

    /// <summary>
    /// Role jako lista szczegółów z nazwą roli KSeF (wartość EnumMember); z opisem roli, gdy isMainAdded.
    /// </summary>
    internal static IEnumerable<RoleDetails> ToRoleDefinitionList(this IEnumerable<Role> roles, bool isMainAdded)
        => roles.Select(role => new RoleDetails
        {
            RoleType = role.ToRoleType(),
            RoleDescription = isMainAdded ? typeof(Role).GetField(role.ToString())!.GetCustomAttribute<DescriptionAttribute>()?.Description : null
        }).ToList();
}

/// <summary>
/// Dostawca usług KSeF dla jednego środowiska (klient prosty).
/// </summary>
internal static class KSeFServicesProvider
{
    public static IServiceProvider GetServiceProvider(KSeFEnvironment environment)
    {
        var services = new ServiceCollection().AddLogging();
        services.AddKSeFClient(environment);
        return services.BuildServiceProvider();
    }
}
