/*
 * Builds a Logger for three levels and writes an information, a debug and a warning entry, then
 * logs a caught FormatException with the extracted exception attached. It then gives one
 * ExampleSource two feed urls, passes it to a SocialMediaAggregator, and prints the headline and
 * item times from AggregateSources and the posts from AggregatePosts. Every entry comes from
 * Entry, so each one carries the Destinations the logger was built with. ExampleSource dates its
 * item and post from the number at the end of each url, so the printed times follow from the urls.
 */
using System;
using System.Collections.Generic;
using EVVEVAN.Common.Logging.Client;
using EVVEVAN.Common.Logging.Domain;
using EVVEVAN.SMAggregator.Model;
using EVVEVAN.SMAggregator.Sources;
using EVVEVAN.Web.UI.Model;

namespace EVVEVAN.Backend.Example
{
    /// <summary>
    /// Example of the two libraries: logs through Logger to the logging service on port 3300
    /// and aggregates two feeds of a source it defines through SocialMediaAggregator.
    /// </summary>
    public static class Program
    {
        private const LogDestinationType Destinations = LogDestinationType.DrSystemLog | LogDestinationType.Console;

        public static void Main()
        {
            var logger = new Logger(Destinations, LogLevel.Information | LogLevel.Warning | LogLevel.Error);
            logger.Info(Entry("example starts"));
            logger.Debug(Entry("left out: Debug is not in the logger's level"));
            logger.Warn(Entry("the feeds are made up, no network"));

            try
            {
                // "FV2015" is not a whole number, so int.Parse always throws FormatException here,
                // which gives the catch block a real exception to log.
                int.Parse("FV2015");
            }
            catch (FormatException ex)
            {
                var entry = Entry("parsing the election name failed");
                entry.LogApplicationException = Logger.ExtractException(ex);
                logger.Error(entry);
            }

            var source = new ExampleSource();
            source.AddFeed("http://example.org/valg/17");
            source.AddFeed("http://example.org/valg/18");
            var aggregator = new SocialMediaAggregator { Name = "Folketingsvalg 2015" }.AddSource(source);

            var articles = aggregator.AggregateSources();
            Console.WriteLine(articles.Headline);
            foreach (var item in articles.Items)
            {
                Console.WriteLine("  item published {0:yyyy-MM-dd HH:mm}", item.Published);
            }
            foreach (var post in aggregator.AggregatePosts())
            {
                Console.WriteLine("  post {0:yyyy-MM-dd HH:mm} {1}: {2}", post.Posted, post.Author, post.Content);
            }
        }

        private static LogDataContract Entry(string message)
        {
            return new LogDataContract
            {
                ApplicationName = "Backend.Example",
                LogDestinationType = Destinations,
                Message = message
            };
        }
    }

    /// <summary>
    /// Makes one item and one post per feed from the feed url, which ends in a day of June 2015.
    /// </summary>
    public class ExampleSource : SourceBase
    {
        public override List<ArticleListItem> RetrieveFeed(Feed feed, bool forced = false)
        {
            // The day is the text after the last slash, so .../valg/17 gives 17 and a date of 17
            // June 2015 at 12:00. A url that does not end in a number makes int.Parse throw, and a
            // day above 30 makes the DateTime constructor throw.
            var day = int.Parse(feed.Url.Substring(feed.Url.LastIndexOf('/') + 1));
            var published = new DateTime(2015, 6, day, 12, 0, 0);
            feed.Posts = new List<Post>
            {
                new Post { Author = "valg", Content = "Valgdag den " + day + ". juni", Posted = published, Url = feed.Url }
            };
            return new List<ArticleListItem> { new ArticleListItem { Published = published } };
        }
    }
}
