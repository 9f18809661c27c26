/*
 * Drives SocialMediaAggregator and SourceBase with an in-memory source whose feed URL is a day of
 * June 2015, so every timestamp is known in advance. Each retrieval returns articles at midnight
 * and noon and stores two posts on the feed: a plain one at midnight and one starting with @ at
 * 01:00. The tests check ordering, limits, reply filtering, failing feeds and when syncing
 * retrieves again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVVEVAN.SMAggregator.Model;
using EVVEVAN.SMAggregator.Sources;
using EVVEVAN.Web.UI.Model;
using Xunit;

namespace EVVEVAN.Backend.Tests
{
    public class SocialMediaAggregatorTests
    {
        private class TestSource : SourceBase
        {
            /// <summary>
            /// Records the forced flag of every RetrieveFeed call in call order, so a test can
            /// count the retrievals and see how each one was triggered.
            /// </summary>
            public readonly List<bool> Retrievals = new List<bool>();

            public TestSource(bool excludeReplies, string name = null)
            {
                ExcludeReplies = excludeReplies;
                Name = name;
            }

            public override List<ArticleListItem> RetrieveFeed(Feed feed, bool forced = false)
            {
                Retrievals.Add(forced);
                if (feed.Url == "broken")
                {
                    throw new InvalidOperationException("feed down");
                }

                // Any URL other than broken must be a number from 1 to 30. Anything else throws
                // from int.Parse or from the DateTime constructor.
                var day = int.Parse(feed.Url);
                feed.Posts = new List<Post>
                {
                    new Post { Content = "post " + day, Posted = new DateTime(2015, 6, day) },
                    new Post { Content = "@reply " + day, Posted = new DateTime(2015, 6, day, 1, 0, 0) }
                };
                return new List<ArticleListItem>
                {
                    new ArticleListItem { Published = new DateTime(2015, 6, day) },
                    new ArticleListItem { Published = new DateTime(2015, 6, day, 12, 0, 0) }
                };
            }
        }

        private static TestSource Source(bool excludeReplies, params string[] urls)
        {
            var source = new TestSource(excludeReplies);
            foreach (var url in urls)
            {
                source.AddFeed(url);
            }
            return source;
        }

        [Fact]
        public void AggregateSourcesMergesFeedsNewestFirstWithinTheLimit()
        {
            var aggregator = new SocialMediaAggregator { Name = "Valg" }.AddSource(Source(false, "1", "3"));

            // With feeds 1 and 3, the four article times are June 1 at 00:00 and 12:00 and June 3
            // at 00:00 and 12:00. Sorted newest first and cut to 3, they give June 3 12:00, June 3
            // 00:00 and June 1 12:00.
            var list = aggregator.AggregateSources(3);

            Assert.Equal("Valg", list.Headline);
            Assert.Equal(new[] { new DateTime(2015, 6, 3, 12, 0, 0), new DateTime(2015, 6, 3), new DateTime(2015, 6, 1, 12, 0, 0) },
                list.Items.Select(i => i.Published));
        }

        [Fact]
        public void EachSourceHeadsItsListWithItsOwnName()
        {
            var twitter = new TestSource(false, "Twitter");
            var facebook = new TestSource(false, "Facebook");

            Assert.Equal(new[] { "Twitter", "Facebook" }, new[] { twitter.AggregateSources().Headline, facebook.AggregateSources().Headline });
        }

        [Fact]
        public void FailingFeedKeepsItsErrorAndIsLeftOut()
        {
            var source = Source(false, "2", "broken");

            var items = new SocialMediaAggregator().AddSource(source).AggregateSources().Items.ToList();

            Assert.Equal(2, items.Count);
            // Feeds keep their AddFeed order, so index 1 is the broken feed. Its exception is
            // stored on the feed instead of escaping AggregateSources.
            Assert.False(source.Feeds[1].Fetched);
            Assert.Equal("feed down", source.Feeds[1].Error.Message);
        }

        [Fact]
        public void ForcedSyncRetrievesFetchedFeedsAgainAsForced()
        {
            var source = Source(false, "1");

            // The first sync retrieves unforced, and the second skips the feed because it is
            // already fetched. The forced sync then retrieves it again, leaving false followed by
            // true.
            source.SyncFeeds();
            source.SyncFeeds();
            source.SyncFeeds(true);

            Assert.Equal(new[] { false, true }, source.Retrievals);
        }

        [Fact]
        public void AggregatePostsTakesTheNewestPostsOfAllSources()
        {
            var aggregator = new SocialMediaAggregator().AddSource(Source(false, "1")).AddSource(Source(false, "3"));

            // Posts come from feed.Posts, not from the returned articles. The two newest across
            // both sources are June 3 01:00 and June 3 00:00.
            var posts = aggregator.AggregatePosts(2);

            Assert.Equal(new[] { "@reply 3", "post 3" }, posts.Select(p => p.Content));
        }

        [Fact]
        public void ExcludeRepliesDropsPostsStartingWithAt()
        {
            var withReplies = new SocialMediaAggregator().AddSource(Source(false, "1", "2")).AggregatePosts();
            var withoutReplies = new SocialMediaAggregator().AddSource(Source(true, "1", "2")).AggregatePosts(1);

            // Without a limit, all four posts of feeds 1 and 2 come back newest first, led by
            // @reply 2 at June 2 01:00. Excluding replies makes post 2 the newest.
            Assert.Equal(4, withReplies.Count);
            Assert.Equal("@reply 2", withReplies[0].Content);
            Assert.Equal(new[] { "post 2" }, withoutReplies.Select(p => p.Content));
        }
    }
}
