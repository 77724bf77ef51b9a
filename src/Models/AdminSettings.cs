/*
 * Shape of the settings JSON. Both properties are JsonRequired, so deserializing a file that lacks
 * either one throws JsonException.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AdminManagerDB.Models
{
    public class AdminSettings
    {
        [JsonRequired]
        public bool DisableAllUserAddIns { get; set; }

        [JsonRequired]
        public Dictionary<string, LoadStatus> AddIns { get; set; }
    }
}
