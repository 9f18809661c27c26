/*
 * Base for a feed source: subclasses supply RetrieveFeed, and this class keeps the feed list,
 * fetches feeds lazily and merges their results newest first. AddFeed marks the source unsynced,
 * so the next AggregateSources or AggregatePosts call fetches again; a failed fetch leaves its
 * feed unfetched and out of the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVVEVAN.SMAggregator.Model;
using EVVEVAN.Web.UI.Model;

namespace EVVEVAN.SMAggregator.Sources {
    public abstract class SourceBase : ISource
    {
        /// <summary>
        /// When set, posts whose content starts with "@" are treated as replies and dropped.
        /// </summary>
        protected bool ExcludeReplies;
        public string Name;
        public string SourceType;
        bool _synced = false;
        public List<Feed> Feeds = new List<Feed>();

        public abstract List<ArticleListItem> RetrieveFeed(Feed feed, bool forced = false);

        public void AddFeed(string url)
        {
            Feeds.Add(new Feed {Url = url});
            _synced = false;
        }

        public void SyncFeeds(bool forced = false)
        {
            // Forced includes every feed and refetches ones already fetched; otherwise only feeds
            // not yet fetched, or that failed before, are tried.
            var unfetched = Feeds.Where(f => !f.Fetched || forced).ToList();
            foreach (var feed in unfetched)
            {
                try
                {
                    feed.ArticleListItems = RetrieveFeed(feed, forced);
                    feed.Fetched = true;
                }
                catch (Exception e)
                {
                    // A failing feed keeps its exception and is retried on the next sync, while
                    // the remaining feeds are still fetched.
                    feed.Fetched = false;
                    feed.Error = e;
                }
            }

            _synced = true;
        }

        public ArticleList AggregateSources()
        {
            if (!_synced) SyncFeeds();

            var articles = new ArticleList();
            var items = Feeds
                .Where(f => f.Fetched)
                .SelectMany(l => l.ArticleListItems)
                .OrderByDescending(i => i.Published);

            articles.Items = items;
            articles.Headline = Name;

            return articles;
        }

        public List<Post> AggregatePosts()
        {
            if (!_synced) SyncFeeds();

            var posts = new List<Post>();
            var items = Feeds
                .Where(f => f.Fetched)
                .SelectMany(l => l.Posts)
                .Where(i => !ExcludeReplies || (ExcludeReplies && !i.Content.StartsWith("@")))
                .OrderByDescending(i => i.Posted);

            posts.AddRange(items);
            return posts;
        }
    }
}
