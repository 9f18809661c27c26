/*
 * Plain data holders: a Feed records its URL, whether it was fetched, the items retrieved and the
 * exception from a failed fetch, while a Post carries one item's author, content, time and links.
 */
using System;
using System.Collections.Generic;
using EVVEVAN.Web.UI.Model;

namespace EVVEVAN.SMAggregator.Model
{
    public class Feed
    {
        public string Url;
        public bool Fetched = false;
        public string Name;
        public List<Post> Posts;
        public List<ArticleListItem> ArticleListItems;
        public Exception Error;
    }

    public class Post
    {
        public string Author;
        public string Content;
        public DateTime Posted;
        public string AuthorImageUrl;
        public string ImageUrl;
        public string UserUrl;
        public string Url;
        public string SourceType;
    }
}
