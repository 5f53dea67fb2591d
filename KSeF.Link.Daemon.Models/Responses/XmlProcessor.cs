/*
 * Settings for XML file processing: separate flags enable sending and retrieving, and string paths
 * name the drop, processing, sent, error and retrieve folders.
 */
using System;
using System.Collections.Generic;

namespace KSeF.Link.Daemon.Models.Responses;

public class XmlProcessor
{
    public bool SendEnabled { get; set; }
    public bool RetrieveEnabled { get; set; }
    public string DropPath { get; set; }
    public string ProcessingPath { get; set; }
    public string SentPath { get; set; }
    public string ErrorPath { get; set; }
    public string RetrievePath { get; set; }
    /// <summary>
    /// Defaults to one hour when no value is assigned.
    /// </summary>
    public TimeSpan RetrieveFrequency { get; set; } = TimeSpan.FromHours(1);
    /// <summary>
    /// Starts empty and holds one DateTime per string key.
    /// </summary>
    public Dictionary<string, DateTime> RetrieveThresholds { get; set; } = new Dictionary<string, DateTime>();
}
