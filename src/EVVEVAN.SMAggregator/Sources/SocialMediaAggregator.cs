/*
 * Combines several sources into one newest-first list, either as article items or as posts, with
 * an optional cap on the count. Sources are added in order through the chainable AddSource, and
 * each source fetches its own feeds the first time it is asked for results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVVEVAN.SMAggregator.Model;
using EVVEVAN.Web.UI.Model;

namespace EVVEVAN.SMAggregator.Sources
{
    public class SocialMediaAggregator
    {
        public string Name;
        public List<SourceBase> Sources = new List<SourceBase>();

        public SocialMediaAggregator AddSource(SourceBase source)
        {
            Sources.Add(source);

            return this;
        }

        public ArticleList AggregateSources(int? limit = null)
        {
            var items = new List<ArticleListItem>();

            foreach (var source in Sources)
            {
                items.AddRange(source.AggregateSources().Items);
            }

            // A null limit falls back to the full item count, so every item is kept; a limit of 3
            // keeps the three latest by Published.
            var articles = new ArticleList
            {
                Headline = Name,
                Items = items.OrderByDescending(i => i.Published).Take(limit ?? items.Count()),
            };

            return articles;
        }

        public List<Post> AggregatePosts(int? limit = null)
        {
            var posts = new List<Post>();

            foreach (var source in Sources)
            {
                posts.AddRange(source.AggregatePosts());
            }

            posts = posts.OrderByDescending(p => p.Posted).ToList();

            // As on the article path, a null limit returns the whole sorted list.
            return (limit == null) ? posts : posts.Take(limit.Value).ToList();
        }
    }
}
