/*
 * Plain data classes that System.Text.Json fills from the server's JSON without options. Property
 * names must therefore match the JSON keys exactly, including case, and renaming one leaves it at
 * its default without any error.
 */
using System;
using System.Collections.Generic;

namespace valbezo.Model
{
    /// <summary>
    /// The organiser of the app, as read from Item.json.
    /// </summary>
    public class AppItem
    {
        public string Name { get; set; }
        public string Description_de { get; set; }
        /// <summary>
        /// The About page tests expect no sections for null fields here, so an organiser without
        /// video or contacts gets only its name and Info.
        /// </summary>
        public string VideoUrl { get; set; }
        public string VideoTitle { get; set; }
        public string Address { get; set; }
        public string Fon { get; set; }
        public string Fax { get; set; }
        public string Url { get; set; }
        public string Email { get; set; }
    }

    public class Fair
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public string Location { get; set; }
        public string Url { get; set; }
        public int HasBookmarks { get; set; }
        /// <summary>
        /// Starts as an empty Document, so a fair whose JSON has no Standplan still has a non-null
        /// one.
        /// </summary>
        public Document Standplan { get; set; } = new Document();
    }

    /// <summary>
    /// A file on the data server (RemoteFile, absolute or relative to the service address) and its
    /// local copy (LocalFile, a file name for IPlatformService).
    /// </summary>
    public class Document
    {
        public string RemoteFile { get; set; }
        public string LocalFile { get; set; }
        public bool LocalFileExists { get; set; }
    }

    public class Exhibitor
    {
        public int Id { get; set; }
        public int IdFair { get; set; }
        public int Type { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Read-only and derived: "kiel" gives "K", and null or empty gives "".
        /// </summary>
        public string FirstInitial
        {
            get { return string.IsNullOrEmpty(Name) ? "" : Name.Substring(0, 1).ToUpper(); }
        }

        public int Index { get; set; }
        /// <summary>
        /// ExhibitorService replaces this with the user's stored rating where one exists.
        /// </summary>
        public int Rating { get; set; }
        /// <summary>
        /// Both lists start empty, so a missing key in the JSON leaves an empty list rather than
        /// null.
        /// </summary>
        public List<int> CategoryIds { get; set; } = new List<int>();
        public List<Category> Categories { get; set; } = new List<Category>();
        public string EMail { get; set; }
        public string Fon { get; set; }
        public string Fax { get; set; }
        public string Mobile { get; set; }
        public string Url { get; set; }
        public string Hall { get; set; }
        public string Description { get; set; }
    }

    public class Category
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public string Name { get; set; }
    }

    public class Event
    {
        public int Index { get; set; }
        public bool EnableSelection { get; set; }
        public string Name { get; set; }
        public DateTime Date { get; set; }
        public string Description { get; set; }
    }
}
