using System;
using UnityEngine;

namespace Setting.Models
{
    /// <summary>
    /// Data asset "SocialButtonSettings": the page each social button of the pause window opens.
    /// </summary>
    public class SocialButtonSettings : ScriptableObject
    {
        public Link[] Links = new Link[0];

        [Serializable]
        public class Link
        {
            public string Id;
            public string Url;
        }

        /// <summary>
        /// Empty when no link has this id.
        /// </summary>
        public string GetUrl(string id)
        {
            var link = Array.Find(Links, l => l.Id == id);
            return link == null ? string.Empty : link.Url;
        }
    }
}
