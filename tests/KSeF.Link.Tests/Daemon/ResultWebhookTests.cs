/*
 * Starts a small HTTP listener on a free loopback port that records every form POST it gets. It
 * then starts the daemon with four result webhooks aimed at that listener and publishes one
 * InvoiceSend_Success result for the identifier. The assertions check three things: which webhooks
 * fire (only the one matching the identifier and the one with no filter), how the URL placeholders
 * are filled, and what the multipart form carries.
 */
using System.Collections.Concurrent;
using System.Text.Json;
using KSeF.Link.Agent.Abstraction;
using KSeF.Link.Agent.Models.Contexts;
using KSeF.Link.Common.Models.Callback;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace KSeF.Link.Tests.Daemon;

[Collection(DaemonCollection.Name)]
public sealed class ResultWebhookTests
{
    private const string Nip = "5260250274";

    [Fact]
    public async Task Published_result_is_posted_to_each_matching_webhook_with_placeholders_filled()
    {
        // A concurrent queue is used because the handler runs on request threads while the test
        // reads the posts afterwards. File contents are read inside the handler, while the request
        // is still open.
        var posts = new ConcurrentQueue<(string Path, string Query, IFormCollection Form, string[] Files)>();
        var builder = WebApplication.CreateSlimBuilder();
        // Port 0 lets the OS pick a free port. The bound address is read back from Urls once
        // StartAsync has run.
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        await using var listener = builder.Build();
        listener.MapPost("/{**path}", async (HttpContext http) =>
        {
            var form = await http.Request.ReadFormAsync();
            var files = await Task.WhenAll(form.Files.Select(f => new StreamReader(f.OpenReadStream()).ReadToEndAsync()));
            posts.Enqueue((http.Request.Path, http.Request.QueryString.Value!, form, files));
            return Results.Ok();
        });
        await listener.StartAsync();
        var url = listener.Urls.Single();

        var settings = JsonSerializer.Serialize(new
        {
            Webhooks = new
            {
                ResultWebhooks = new object[]
                {
                    new { Id = "match", Identifier = Nip, PostFiles = true,
                          Url = url + "/hook/{InternalId}?nip={LinkRequestId}&status={Status}&ksef={KsefErrors}&link={LinkErrors}" },
                    new { Id = "any", Url = url + "/any" },
                    new { Id = "other-identifier", Identifier = "1111111111", Url = url + "/other" },
                    new { Id = "other-status", Status = "InvoiceGet_Success", Url = url + "/status" }
                }
            }
        });
        await using var daemon = await DaemonHost.StartAsync(settings);
        var fileId = await daemon.Services.GetRequiredService<IKSeFLinkDbContext>().StoreFileAsync("r7", "upo.xml", "<UPO/>");
        var details = new Details();
        details.AddInfo("ReferenceNumber", "ref-7");
        details.AddFile("upo.xml", fileId);
        details.AddKsefError(1, "one");
        details.AddKsefError(2, "two");

        // The assertions read the queue right after this await with no waiting, so the posts must
        // have been sent by the time PublishResultAsync returns.
        await daemon.Services.GetRequiredService<IKSeFLinkResultPublisher>()
            .PublishResultAsync(CallbackStatus.InvoiceSend_Success, details, new KSeFLinkContext { Id = "r7", Identifier = Nip });

        // Order() makes the check pass whichever of the two hooks was posted first.
        Assert.Equal(["/any", "/hook/r7"], posts.Select(p => p.Path.ToString()).Order());
        var post = posts.Single(p => p.Path.StartsWith("/hook"));
        // ksef=2 and link=0 are the counts of entries: two KSeF errors were added, and there are
        // no link errors.
        Assert.Equal($"?nip={Nip}&status=InvoiceSend_Success&ksef=2&link=0", post.Query);
        Assert.Equal("ref-7", JsonDocument.Parse(post.Form["Info"]!).RootElement.GetProperty("ReferenceNumber").GetString());
        Assert.Equal("two", JsonDocument.Parse(post.Form["KsefErrors"]!).RootElement.GetProperty("2").GetString());
        // With no link errors, the LinkErrors field holds the JSON text null rather than being
        // left out.
        Assert.Equal("null", post.Form["LinkErrors"].ToString());
        var file = Assert.Single(post.Form.Files);
        Assert.Equal(("Files", "upo.xml"), (file.Name, file.FileName));
        Assert.Equal("<UPO/>", Assert.Single(post.Files));
        // Only the hook with PostFiles set sends the stored upo.xml. The unfiltered hook posts its
        // form without files.
        Assert.Empty(posts.Single(p => p.Path == "/any").Form.Files);
    }
}
