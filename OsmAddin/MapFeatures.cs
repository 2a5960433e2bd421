/*
 * Translates OpenStreetMap key=value tags into compact byte codes for OSMBin and back again, and
 * reports the minimum zoom level stored for each coded value. An enumerated key's code is its
 * 1-based position in enumTags, and its value's code is the 1-based position of the value in that
 * key's TagValue array. A text key's code is TextTagsStartIndex plus its position in textTags, and
 * the raw string travels as the value. ConvertToAttribute encodes, ConvertToString decodes and
 * DetermineLevelOfZoom reads the zoom, all by these positions, so inserting or reordering entries
 * shifts every later code. Key code 0 marks a tag that could not be encoded.
 */
using System;
using System.Linq;

namespace Calsarix.Osm
{
    /// <summary>
    /// Identifies tag value (or tag key for text tags) inside an OsmbMap. Can convert a
    ///  OSM tag key and tag value to specific object type and value for OSMBin (using byte values).
    /// </summary>
    public static class MapFeatures
    {
        #region Fields

        /// <summary>
        /// Maximum amount of map scale zoom levels (from most zoomed out to most zoomed in).
        /// </summary>
        private const int MaxZoomLevel = 18;

        /// <summary>
        /// Index of text type tag that comes first inside OsmBin.
        /// </summary>
        /// <remarks>
        /// This value must not be modified unless file format is changed
        /// </remarks>
        public const int TextTagsStartIndex = 192;

        #region Map feature tag values

        #region Boundary-keyed tags and values (MapFeatures Id: 19)

        /// <summary>
        /// Value codes follow array position, so "administrative" encodes as 1 and is drawn from
        /// zoom 16, and "national_park" encodes as 5 and is drawn from zoom 7. New values can only
        /// go at the end without changing the codes of existing ones.
        /// </summary>
        private static TagValue[] boundaryTags = new TagValue[]
        {
            new TagValue("administrative",  16),
            new TagValue("civil",           MaxZoomLevel),
            new TagValue("political",       MaxZoomLevel),
            new TagValue("maritime",        MaxZoomLevel),
            new TagValue("national_park",   7)
        };

        #endregion

        #region Building-keyed tags and values (MapFeatures Id: 54)

        /// <summary>
        /// Every building value carries zoom 13, so DetermineLevelOfZoom returns the same level for
        /// all of them. The codes still differ by position: "yes" is 1 and "apartments" is 11.
        /// </summary>
        private static TagValue[] buildingTags = new TagValue[]
        {
            new TagValue("yes",             13),
            new TagValue("university",      13),
            new TagValue("school",          13),
            new TagValue("hall",            13),
            new TagValue("hospital",        13),
            new TagValue("castle",          13),
            new TagValue("residential",     13),
            new TagValue("supermarket",     13),
            new TagValue("detached",        13),
            new TagValue("semi",            13),
            new TagValue("apartments",      13)
        };

        #endregion

        #region Landuse-keyed tags and values (MapFeatures Id: 15)

        /// <summary>
        /// There are 29 values, so codes run from 1 to 29. "farmland", "forest" and "wood" start at
        /// zoom 10, "greenfield" and "village_green" at 12, and the rest at 11. The same string can
        /// code differently under different keys: "residential" is 24 here but 7 under building.
        /// </summary>
        private static TagValue[] landuseTags = new TagValue[]
        {
            new TagValue("allotments",              11),
            new TagValue("basin",                   11),
            new TagValue("brownfield",              11),
            new TagValue("cemetery",                11),
            new TagValue("commercial",              11),
            new TagValue("construction",            11),
            new TagValue("farm",                    11),
            new TagValue("farmland",                10),
            new TagValue("farmyard",                11),
            new TagValue("forest",                  10),
            new TagValue("garages",                 11),
            new TagValue("grass",                   11),
            new TagValue("greenfield",              12),
            new TagValue("greenhouse_horticulture", 11),
            new TagValue("industrial",              11),
            new TagValue("landfill",                11),
            new TagValue("meadow",                  11),
            new TagValue("military",                11),
            new TagValue("orchard",                 11),
            new TagValue("quarry",                  11),
            new TagValue("railway",                 11),
            new TagValue("recreation_ground",       11),
            new TagValue("reservoir",               11),
            new TagValue("residential",             11),
            new TagValue("retail",                  11),
            new TagValue("salt_pond",               11),
            new TagValue("village_green",           12),
            new TagValue("vineyard",                11),
            new TagValue("wood",                    10)
        };

        #endregion

        #region Highway-keyed tags and values (MapFeatures Id: 1)

        /// <summary>
        /// Holds 40 values, and the zoom grows as road importance falls: "motorway" (code 2) starts
        /// at 5, "trunk" (4) at 6, "primary" (6) at 7 and "secondary" (8) at 9. Point values such
        /// as "stop", "bus_stop" and "traffic_signals" sit in the same array. Names must match
        /// exactly, so only the mixed-case string "inclineSteep" encodes that entry.
        /// </summary>
        private static TagValue[] highwayTags = new TagValue[]
        {
            new TagValue("unclassified",            11),
            new TagValue("motorway",                5),
            new TagValue("motorway_link",           11),
            new TagValue("trunk",                   6),
            new TagValue("trunk_link",              11),
            new TagValue("primary",                 7),
            new TagValue("primary_link",            12),
            new TagValue("secondary",               9),
            new TagValue("secondary_link",          11),
            new TagValue("tertiary",                11),
            new TagValue("road",                    16),
            new TagValue("residential",             11),
            new TagValue("living_street",           11),
            new TagValue("service",                 14),
            new TagValue("track",                   13),
            new TagValue("pedestrian",              14),
            new TagValue("raceway",                 14),
            new TagValue("services",                15),
            new TagValue("bus_guideway",            14),
            new TagValue("path",                    13),
            new TagValue("cycleway",                14),
            new TagValue("footway",                 13),
            new TagValue("bridleway",               14),
            new TagValue("byway",                   14),
            new TagValue("steps",                   15),
            new TagValue("mini_roundabout",         14),
            new TagValue("stop",                    MaxZoomLevel),
            new TagValue("traffic_signals",         17),
            new TagValue("crossing",                MaxZoomLevel),
            new TagValue("roundabout",              13),
            new TagValue("motorway_junction",       14),
            new TagValue("incline",                 17),
            new TagValue("inclineSteep",            17),
            new TagValue("ford",                    15),
            new TagValue("bus_stop",                17),
            new TagValue("turning_circle",          14),
            new TagValue("construction",            17),
            new TagValue("proposed",                MaxZoomLevel),
            new TagValue("emergency_access_point",  MaxZoomLevel),
            new TagValue("speed_camera",            17)
        };

        #endregion

        #region Service-keyed tags and values (MapFeatures Id: 61)

        /// <summary>
        /// All four service values start at zoom 17. The codes run from 1 for "parking_aisle" to 4
        /// for "emergency_access".
        /// </summary>
        private static TagValue[] serviceTags = new TagValue[]
        {
            new TagValue("parking_aisle",       17),
            new TagValue("driveway",            17),
            new TagValue("alley",               17),
            new TagValue("emergency_access",    17)
        };

        #endregion

        #region Waterway-keyed tags and values (MapFeatures Id: 4)

        /// <summary>
        /// "riverbank" (code 3) starts at zoom 9, earlier than "river" (code 2) at 12. Small
        /// features such as "weir" and "rapids" wait until 17.
        /// </summary>
        private static TagValue[] waterwayTags = new TagValue[]
        {
            new TagValue("stream",          13),
            new TagValue("river",           12),
            new TagValue("riverbank",       9),
            new TagValue("canal",           13),
            new TagValue("ditch",           15),
            new TagValue("drain",           14),
            new TagValue("dock",            15),
            new TagValue("lock_gate",       17),
            new TagValue("turning_point",   17),
            new TagValue("boatyard",        17),
            new TagValue("weir",            17),
            new TagValue("rapids",          17),
            new TagValue("dam",             14)
        };

        #endregion

        #region Natural-keyed tags and values (MapFeatures Id: 17)

        /// <summary>
        /// "coastline" (code 5) has the lowest zoom in this array, 3. "scree" and "tree" appear
        /// only from 17.
        /// </summary>
        private static TagValue[] naturalTags = new TagValue[]
        {
            new TagValue("bay",             14),
            new TagValue("beach",           14),
            new TagValue("cave_entrance",   15),
            new TagValue("cliff",           14),
            new TagValue("coastline",       3),
            new TagValue("fell",            10),
            new TagValue("glacier",         7),
            new TagValue("heath",           13),
            new TagValue("land",            10),
            new TagValue("marsh",           13),
            new TagValue("mud",             14),
            new TagValue("peak",            12),
            new TagValue("scree",           17),
            new TagValue("scrub",           9),
            new TagValue("spring",          14),
            new TagValue("tree",            17),
            new TagValue("volcano",         7),
            new TagValue("water",           7),
            new TagValue("wetland",         13),
            new TagValue("wood",            9)
        };

        #endregion

        #region Railway-keyed tags and values (MapFeatures Id: 5)

        /// <summary>
        /// Only "rail" (code 1) starts at zoom 10. Every other railway value, stations and
        /// crossings included, starts at 14.
        /// </summary>
        private static TagValue[] railwayTags = new TagValue[]
        {
            new TagValue("rail",            10),
            new TagValue("tram",            14),
            new TagValue("light_rail",      14),
            new TagValue("abandoned",       14),
            new TagValue("disused",         14),
            new TagValue("subway",          14),
            new TagValue("preserved",       14),
            new TagValue("narrow_gauge",    14),
            new TagValue("construction",    14),
            new TagValue("monorail",        14),
            new TagValue("funicular",       14),
            new TagValue("station",         14),
            new TagValue("halt",            14),
            new TagValue("tram_stop",       14),
            new TagValue("crossing",        14),
            new TagValue("level_crossing",  14),
            new TagValue("subway_entrance", 14),
            new TagValue("turntable",       14),
            new TagValue("platform",        14),
            new TagValue("buffer_stop",     14)
        };

        #endregion

        #region Amenity-keyed tags and values (MapFeatures Id: 11)

        /// <summary>
        /// Every amenity starts at zoom 16 except "parking", the 24th entry (code 24), which starts
        /// at 14. Because codes are positional, adding a new amenity anywhere but the end would
        /// renumber the values after it.
        /// </summary>
        private static TagValue[] amenityTags = new TagValue[]
        {
            new TagValue("restaurant",      16),
            new TagValue("food_court",      16),
            new TagValue("fast_food",       16),
            new TagValue("drinking_water",  16),
            new TagValue("bbq",             16),
            new TagValue("pub",             16),
            new TagValue("bar",             16),
            new TagValue("cafe",            16),
            new TagValue("biergarten",      16),
            new TagValue("kindergarten",    16),
            new TagValue("school",          16),
            new TagValue("college",         16),
            new TagValue("library",         16),
            new TagValue("university",      16),
            new TagValue("ferry_terminal",  16),
            new TagValue("bicycle_parking", 16),
            new TagValue("bicycle_rental",  16),
            new TagValue("bus_station",     16),
            new TagValue("car_rental",      16),
            new TagValue("car_sharing",     16),
            new TagValue("car_wash",        16),
            new TagValue("fuel",            16),
            new TagValue("grit_bin",        16),
            new TagValue("parking",         14),
            new TagValue("taxi",            16),
            new TagValue("atm",             16),
            new TagValue("bank",            16),
            new TagValue("bureau_de_change",16),
            new TagValue("pharmacy",        16),
            new TagValue("hospital",        16),
            new TagValue("baby_hatch",      16),
            new TagValue("dentist",         16),
            new TagValue("doctors",         16),
            new TagValue("veterinary",      16),
            new TagValue("architect_office",16),
            new TagValue("arts_centre",     16),
            new TagValue("cinema",          16),
            new TagValue("fountain",        16),
            new TagValue("nightclub",       16),
            new TagValue("stripclub",       16),
            new TagValue("studio",          16),
            new TagValue("theatre",         16),
            new TagValue("bench",           16),
            new TagValue("brothel",         16),
            new TagValue("clock",           16),
            new TagValue("courthouse",      16),
            new TagValue("crematorium",     16),
            new TagValue("embassy",         16),
            new TagValue("emergency_phone", 16),
            new TagValue("fire_hydrant",    16),
            new TagValue("fire_station",    16),
            new TagValue("grave_yard",      16),
            new TagValue("hunting_stand",   16),
            new TagValue("marketplace",     16),
            new TagValue("place_of_worship",16),
            new TagValue("police",          16),
            new TagValue("post_box",        16),
            new TagValue("post_office",     16),
            new TagValue("prison",          16),
            new TagValue("public_building", 16),
            new TagValue("recycling",       16),
            new TagValue("sauna",           16),
            new TagValue("shelter",         16),
            new TagValue("telephone",       16),
            new TagValue("toilets",         16),
            new TagValue("townhall",        16),
            new TagValue("vending_machine", 16),
            new TagValue("waste_basket",    16),
            new TagValue("waste_disposal",  16)
        };

        #endregion

        #region Place-keyed tags and values (MapFeatures Id: 43)

        /// <summary>
        /// "continent" (code 1) uses MaxZoomLevel. "country" (2) and "county" (5) start at 3 and
        /// "city" (6) at 7. "hamlet" and "locality" wait until 14.
        /// </summary>
        private static TagValue[] placeTags = new TagValue[]
        {
            new TagValue("continent",       MaxZoomLevel),
            new TagValue("country",         3),
            new TagValue("state",           4),
            new TagValue("region",          6),
            new TagValue("county",          3),
            new TagValue("city",            7),
            new TagValue("town",            10),
            new TagValue("village",         12),
            new TagValue("hamlet",          14),
            new TagValue("suburb",          13),
            new TagValue("locality",        14),
            new TagValue("island",          7)
        };

        #endregion

        #region Cycleway-keyed tags and values (MapFeatures Id: 2)

        /// <summary>
        /// All five cycleway values share zoom 14, so their codes 1 to 5 differ only by position.
        /// </summary>
        private static TagValue[] cyclewayTags = new TagValue[]
        {
            new TagValue("lane",            14),
            new TagValue("track",           14),
            new TagValue("opposite_lane",   14),
            new TagValue("opposite_track",  14),
            new TagValue("opposite",        14)
        };

        #endregion

        #region Tracktype-keyed tags and values (MapFeatures Id: 3)

        /// <summary>
        /// The grades encode as 1 to 5 in order, and all share zoom 13.
        /// </summary>
        private static TagValue[] tracktypeTags = new TagValue[]
        {
            new TagValue("grade1",          13),
            new TagValue("grade2",          13),
            new TagValue("grade3",          13),
            new TagValue("grade4",          13),
            new TagValue("grade5",          13)
        };

        #endregion

        #region Power-keyed tags and values (MapFeatures Id: 8)

        /// <summary>
        /// "pole", "sub_station" and "generator" start later than "tower", "line" and "station".
        /// Here "station" encodes as 5, while under railway the same string encodes as 12.
        /// </summary>
        private static TagValue[] powerTags = new TagValue[]
        {
            new TagValue("tower",           14),
            new TagValue("pole",            15),
            new TagValue("line",            14),
            new TagValue("minor_line",      16),
            new TagValue("station",         14),
            new TagValue("sub_station",     15),
            new TagValue("generator",       16)
        };

        #endregion

        #region Aeroway-keyed tags and values (MapFeatures Id: 6)

        /// <summary>
        /// "aerodrome" (code 1) starts at zoom 11, "gate" and "windsock" at 17.
        /// </summary>
        private static TagValue[] aerowayTags = new TagValue[]
        {
            new TagValue("aerodrome",       11),
            new TagValue("terminal",        12),
            new TagValue("helipad",         15),
            new TagValue("runway",          12),
            new TagValue("taxiway",         12),
            new TagValue("apron",           13),
            new TagValue("gate",            17),
            new TagValue("windsock",        17)
        };

        #endregion

        #region Man made-keyed tags and values (MapFeatures Id: 9)

        /// <summary>
        /// There are 19 values. "survey_point" (code 12) uses MaxZoomLevel, and the rest range from
        /// 13 to 17.
        /// </summary>
        private static TagValue[] manMadeTags = new TagValue[]
        {
            new TagValue("beacon",          17),
            new TagValue("crane",           17),
            new TagValue("cutline",         13),
            new TagValue("gasometer",       14),
            new TagValue("lighthouse",      13),
            new TagValue("mineshaft",       17),
            new TagValue("petroleum_well",  17),
            new TagValue("pier",            15),
            new TagValue("pipeline",        14),
            new TagValue("reservoir_covered",15),
            new TagValue("surveillance",    17),
            new TagValue("survey_point",    MaxZoomLevel),
            new TagValue("tower",           17),
            new TagValue("wastewater_plant",15),
            new TagValue("watermill",       17),
            new TagValue("water_tower",     14),
            new TagValue("water_works",     16),
            new TagValue("windmill",        16),
            new TagValue("works",           14)
        };

        #endregion

        #region Military-keyed tags and values (MapFeatures Id: 16)

        /// <summary>
        /// These are values of the military key, whose own key code differs from the landuse value
        /// "military" (code 18 under landuse).
        /// </summary>
        private static TagValue[] militaryTags = new TagValue[]
        {
            new TagValue("airfield",        11),
            new TagValue("bunker",          14),
            new TagValue("barracks",        12),
            new TagValue("danger_area",     10),
            new TagValue("range",           14),
            new TagValue("naval_base",      12)
        };

        #endregion

        #region Junction-keyed tags and values (MapFeatures Id: 47)

        /// <summary>
        /// "yes" encodes as 1 at zoom 14 and "roundabout" as 2 at zoom 13.
        /// </summary>
        private static TagValue[] junctionTags = new TagValue[]
        {
            new TagValue("yes",             14),
            new TagValue("roundabout",      13)
        };

        #endregion

        #region Narrow-keyed tags and values (MapFeatures Id: 60)

        /// <summary>
        /// This key has a single value, so "yes" is code 1 and any other value fails to encode.
        /// </summary>
        private static TagValue[] narrowTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel)
        };

        #endregion

        #region Wheelchair-keyed tags and values (MapFeatures Id: 46)

        /// <summary>
        /// The three values encode as 1, 2 and 3 and share MaxZoomLevel.
        /// </summary>
        private static TagValue[] wheelchairTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel),
            new TagValue("no",              MaxZoomLevel),
            new TagValue("limited",         MaxZoomLevel)
        };

        #endregion

        #region Tunnel-keyed tags and values (MapFeatures Id: 57)

        /// <summary>
        /// Only "yes" (code 1) encodes for this key.
        /// </summary>
        private static TagValue[] tunnelTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel)
        };

        #endregion

        #region Mountain pass-keyed tags and values (MapFeatures Id: 59)

        /// <summary>
        /// Only "yes" (code 1) encodes; any other value produces a failed attribute with key code
        /// 0.
        /// </summary>
        private static TagValue[] mountainPassTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel)
        };

        #endregion

        #region Area-keyed tags and values (MapFeatures Id: 24)

        /// <summary>
        /// Only "yes" (code 1) encodes for the area key.
        /// </summary>
        private static TagValue[] areaTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel)
        };

        #endregion

        #region Bridge-keyed tags and values (MapFeatures Id: 25)

        /// <summary>
        /// "yes", "aqueduct", "viaduct" and "swing" encode as 1 to 4, all at MaxZoomLevel.
        /// </summary>
        private static TagValue[] bridgeTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel),
            new TagValue("aqueduct",        MaxZoomLevel),
            new TagValue("viaduct",         MaxZoomLevel),
            new TagValue("swing",           MaxZoomLevel)
        };

        #endregion

        #region Lit-keyed tags and values (MapFeatures Id: 23)

        /// <summary>
        /// "yes" encodes as 1 and "no" as 2.
        /// </summary>
        private static TagValue[] litTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel),
            new TagValue("no",              MaxZoomLevel)
        };

        #endregion

        #region Fenced-keyed tags and values (MapFeatures Id: 22)

        /// <summary>
        /// Same layout as the lit values: "yes" is 1 and "no" is 2.
        /// </summary>
        private static TagValue[] fencedTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel),
            new TagValue("no",              MaxZoomLevel)
        };

        #endregion

        #region Embankment-keyed tags and values (MapFeatures Id: 27)

        /// <summary>
        /// Only "yes" (code 1) encodes.
        /// </summary>
        private static TagValue[] embankmentTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel)
        };

        #endregion

        #region Cutting-keyed tags and values (MapFeatures Id: 26)

        /// <summary>
        /// Only "yes" (code 1) encodes.
        /// </summary>
        private static TagValue[] cuttingTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel)
        };

        #endregion

        #region Oneway-keyed tags and values (MapFeatures Id: 40)

        /// <summary>
        /// "-1" is matched as an ordinary string and encodes as 3. It is not parsed as a number.
        /// </summary>
        private static TagValue[] onewayTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel),
            new TagValue("no",              MaxZoomLevel),
            new TagValue("-1",              MaxZoomLevel)
        };

        #endregion

        #region Toll-keyed tags and values (MapFeatures Id: 42)

        /// <summary>
        /// Only "yes" (code 1) encodes for toll.
        /// </summary>
        private static TagValue[] tollTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel)
        };

        #endregion

        #region Mooring-keyed tags and values (MapFeatures Id: 53)

        /// <summary>
        /// "private" encodes as 3, after "yes" (1) and "no" (2).
        /// </summary>
        private static TagValue[] mooringTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel),
            new TagValue("no",              MaxZoomLevel),
            new TagValue("private",         MaxZoomLevel)
        };

        #endregion

        #region Disused-keyed tags and values (MapFeatures Id: 56)

        /// <summary>
        /// Only "yes" (code 1) encodes for disused.
        /// </summary>
        private static TagValue[] disusedTags = new TagValue[]
        {
            new TagValue("yes",             MaxZoomLevel)
        };

        #endregion

        #region Contour-keyed tags and values (MapFeatures Id: 63)

        /// <summary>
        /// The contour key accepts just the one value string shown, as code 1, from zoom 12.
        /// </summary>
        private static TagValue[] countorTags = new TagValue[]
        {
            new TagValue("elevation",       12)
        };

        #endregion

        #region Crossing-keyed tags and values (MapFeatures Id: 58)

        // Could be categorized as highway since is inherited from it, like the "stop" and
        //  "traffic_signals" values

        private static TagValue[] crossingTags = new TagValue[]
        {
            new TagValue("no",              MaxZoomLevel),
            new TagValue("traffic_signals", 17),
            new TagValue("uncontrolled",    MaxZoomLevel)
        };

        #endregion

        #region Restriction-keyed tags and values (MapFeatures Id: 29 - 39)

        // Somewhat redundant, but easier to map with byte values

        private static TagValue[] restrictionTags = new TagValue[]
        {
            new TagValue("yes",             17),
            new TagValue("designated",      17),
            new TagValue("official",        17),
            new TagValue("destination",     17),
            new TagValue("agricultural",    17),
            new TagValue("forestry",        17),
            new TagValue("delivery",        17),
            new TagValue("permissive",      17),
            new TagValue("private",         17),
            new TagValue("no",              17)
        };

        #endregion

        #region Administrative level-keyed tags and values (MapFeatures Id: 62)

        /// <summary>
        /// The values are the strings "1" to "10" in order, so each value's code equals its number:
        /// "2" encodes as 2 and starts at zoom 3. "1" has zoom 0, so it is drawn from the outermost
        /// level.
        /// </summary>
        private static TagValue[] adminLevelTags = new TagValue[]
        {
            new TagValue("1",               0),
            new TagValue("2",               3),
            new TagValue("3",               4),
            new TagValue("4",               5),
            new TagValue("5",               6),
            new TagValue("6",               8),
            new TagValue("7",               13),
            new TagValue("8",               14),
            new TagValue("9",               15),
            new TagValue("10",              15)
        };

        #endregion

        #region Leisure-keyed tags and values (MapFeatures Id: 10)

        /// <summary>
        /// There are 18 values. Those using MaxZoomLevel ("dog_park", "marina", "slipway",
        /// "fishing", "dance") start later than parks and stadiums at 14.
        /// </summary>
        private static TagValue[] leisureTags = new TagValue[]
        {
            new TagValue("dog_park",        MaxZoomLevel),
            new TagValue("sports_centre",   14),
            new TagValue("golf_course",     13),
            new TagValue("stadium",         14),
            new TagValue("track",           14),
            new TagValue("pitch",           15),
            new TagValue("water_park",      14),
            new TagValue("marina",          MaxZoomLevel),
            new TagValue("slipway",         MaxZoomLevel),
            new TagValue("fishing",         MaxZoomLevel),
            new TagValue("nature_reserve",  14),
            new TagValue("park",            14),
            new TagValue("playground",      15),
            new TagValue("garden",          15),
            new TagValue("common",          14),
            new TagValue("ice_rink",        15),
            new TagValue("miniature_golf",  14),
            new TagValue("dance",           MaxZoomLevel)
        };

        #endregion

        #endregion

        #region Enumeration of values imported from OSM map for quick search/lookup

        /// <summary>
        /// The 1-based position is the key code: "highway" is 1, "boundary" is 19 and "contour" is
        /// 63. A null value array means the key is recognised but none of its values can be
        /// encoded. One restrictionTags array serves the eleven keys "access" to "boat" (codes 29
        /// to 39), so for example "private" is value 9 under each of them. The array must stay
        /// below TextTagsStartIndex - 1 entries, or its codes would be read as text keys.
        /// </summary>
        private static EnumTag[] enumTags = new EnumTag[]
        {
            new EnumTag("highway", highwayTags),
            new EnumTag("cycleway", cyclewayTags),
            new EnumTag("tracktype", tracktypeTags),
            new EnumTag("waterway", waterwayTags),
            new EnumTag("railway", railwayTags),
            new EnumTag("aeroway", aerowayTags),
            new EnumTag("aerialway", null),
            new EnumTag("power", powerTags),
            new EnumTag("man_made", manMadeTags),
            new EnumTag("leisure", leisureTags),
            new EnumTag("amenity", amenityTags),
            new EnumTag("shop", null),
            new EnumTag("tourism", null),
            new EnumTag("historic", null),
            new EnumTag("landuse", landuseTags),
            new EnumTag("military", militaryTags),
            new EnumTag("natural", naturalTags),
            new EnumTag("route", null),
            new EnumTag("boundary", boundaryTags),
            new EnumTag("sport", null),
            new EnumTag("abutters", null),
            new EnumTag("fenced", fencedTags),
            new EnumTag("lit", litTags),
            new EnumTag("area", areaTags),
            new EnumTag("bridge", bridgeTags),
            new EnumTag("cutting", cuttingTags),
            new EnumTag("embankment", embankmentTags),
            new EnumTag("surface", null),
            new EnumTag("access", restrictionTags),
            new EnumTag("bicycle", restrictionTags),
            new EnumTag("foot", restrictionTags),
            new EnumTag("goods", restrictionTags),
            new EnumTag("hgv", restrictionTags),
            new EnumTag("horse", restrictionTags),
            new EnumTag("motorcycle", restrictionTags),
            new EnumTag("motorcar", restrictionTags),
            new EnumTag("psv", restrictionTags),
            new EnumTag("motorboat", restrictionTags),
            new EnumTag("boat", restrictionTags),
            new EnumTag("oneway", onewayTags),
            new EnumTag("oexit", null),
            new EnumTag("toll", tollTags),
            new EnumTag("place", placeTags),
            new EnumTag("lock", null),
            new EnumTag("attraction", null),
            new EnumTag("wheelchair", wheelchairTags),
            new EnumTag("junction", junctionTags),
            new EnumTag("ncn", null),
            new EnumTag("rcn", null),
            new EnumTag("lcn", null),
            new EnumTag("network", null),
            new EnumTag("state", null),
            new EnumTag("mooring", mooringTags),
            new EnumTag("building", buildingTags),
            new EnumTag("agricultural", null),
            new EnumTag("disused", disusedTags),
            new EnumTag("tunnel", tunnelTags),
            new EnumTag("crossing", crossingTags),
            new EnumTag("mountain_pass", mountainPassTags),
            new EnumTag("narrow", narrowTags),
            new EnumTag("service", serviceTags),
            new EnumTag("admin_level", adminLevelTags),
            new EnumTag("contour", countorTags)
        };

        /// <summary>
        /// Each code is TextTagsStartIndex plus the position: "name" is 192 and "image" is 208. At
        /// most 64 entries fit before the byte code passes 255.
        /// </summary>
        private static string[] textTags = new string[]
        {
            "name",
            "name_left",
            "name_right",
            "int_name",
            "nat_name",
            "reg_name",
            "loc_name",
            "old_name",
            "icao",
            "iata",
            "place_name",
            "place_numbers",
            "postal_code",
            "is_in",
            "note",
            "description",
            "image"
        };
        #endregion

        #endregion

        #region Readonly Methods for converting and categorizing
        /// <summary>
        /// Converts tag key and tag value bytes of an Attribute into OSM tag among
        /// its key and value
        /// </summary>
        /// <remarks>
        /// Throws exception if attribute has illegal values and thus cannot be converted
        /// </remarks>
        /// <param name="tagKey"></param>
        /// <param name="tagValue"></param>
        /// <returns></returns>
        public static string ConvertToString(byte tagKey, object tagValue)
        {
            // Both parts start empty, so a tagKey of 0 matches neither branch and the method
            // returns just "=".
            string key = string.Empty;
            string value = string.Empty;

            // Codes 1 to 191 are treated as enumerated keys. enumTags holds 63 entries, so codes
            // 64 to 191 index past it and throw IndexOutOfRangeException.
            if (tagKey > 0 && tagKey < TextTagsStartIndex)
            {
                // Key codes are 1-based, so subtract 1 to get the array index.
                key = enumTags[tagKey - 1].Key;
                // A key with a null value array leaves value empty without reading tagValue. For
                // example, ConvertToString(12, x) yields "shop=".
                if (enumTags[tagKey - 1].Value != null)
                {
                    // The unboxing cast needs tagValue to be a boxed byte. A boxed int throws
                    // InvalidCastException, and a value code of 0 gives index -1, which throws at
                    // the next line.
                    int valueIndex = (byte)tagValue - 1;
                    // For example, ConvertToString(1, (byte)2) reads highwayTags[1] and returns
                    // "highway=motorway".
                    value = enumTags[tagKey - 1].Value[valueIndex].Name;
                }
            }
            else if (tagKey >= TextTagsStartIndex)
            {
                // For example, 192 gives "name". Codes above 208 index past the 17 text keys and
                // throw.
                key = textTags[tagKey - TextTagsStartIndex];
                // A null value casts to null and formats as nothing, so (192, null) yields
                // "name=".
                value = (string)tagValue; // Exception if attr is illegal  => handled by caller
            }

            // No escaping is applied, so a text value that contains "=" comes out unchanged.
            return string.Format("{0}={1}", key, value);
        }

        /// <summary>
        /// Converts an OSM tag to tag key and tag value byte of a map feature
        /// (Attribute with tag key and value).
        /// </summary>
        /// <remarks>
        /// Throws exception if attribute has illegal values and thus cannot be converted
        /// </remarks>
        /// <param name="tagKey"></param>
        /// <param name="tagValue"></param>
        /// <returns></returns>
        public static Attribute ConvertToAttribute(string tagKey, object tagValue)
        {
            // 0 stays as the failure code if neither key list contains tagKey.
            byte keyIndex = 0;
            // value stays null for every failing case, and the check before the return relies on
            // that.
            object value = null;

            // This is a linear search using case-sensitive string equality, so "Highway" does not
            // match "highway".
            for (byte i = 0; i < enumTags.Length; i++)
            {
                if (enumTags[i].Key == tagKey)
                {
                    // Adding 1 keeps 0 free as the failure code. "highway" found at i = 0 becomes
                    // key code 1.
                    keyIndex = (byte)(i + 1);
                    // Stop at the first match, so a key listed twice would always get the earlier
                    // code.
                    break;
                }
            }
            // Text keys are searched only when no enumerated key matched.
            if (keyIndex == 0)
            {
                for (byte i = 0; i < textTags.Length; i++)
                {
                    if (textTags[i] == tagKey)
                    {
                        // "name" at i = 0 gives 192. The byte cast wraps silently, which is why
                        // textTags must stay within 64 entries.
                        keyIndex = (byte)(i + TextTagsStartIndex);
                        break;
                    }
                }
            }
            // Key codes below TextTagsStartIndex index enumTags, after subtracting 1 to make them
            // 0-based.
            if (keyIndex > 0 && keyIndex < TextTagsStartIndex)
            {
                // Keys with a null value array skip the search, leave value null and end up with
                // key code 0.
                if (enumTags[keyIndex - 1].Value != null)
                {
                    // Searches the key's own value array only, so the same string can code
                    // differently under different keys.
                    for (byte i = 0; i < enumTags[keyIndex - 1].Value.Length; i++)
                    {
                        // The (string) cast throws InvalidCastException when tagValue is not a
                        // string. A null tagValue never matches, so it fails to encode.
                        if (enumTags[keyIndex - 1].Value[i].Name == (string)tagValue)
                        {
                            // The code is stored as a boxed byte so that ConvertToString and
                            // DetermineLevelOfZoom can unbox it with (byte). For example,
                            // "motorway" found at i = 1 stores 2.
                            value = (byte)(i + 1);
                            // The first matching value wins.
                            break;
                        }
                    }
                }
            }
            else if (keyIndex >= TextTagsStartIndex)
            {
                // Text values are stored as given, without any check of their type.
                value = tagValue;
            }
            // Every failure ends here as Attribute(0, null): an unknown key, an unknown value, a
            // key with a null value array, or a null text value. For example, ("shop", "bakery")
            // fails because the shop key has no value array.
            if (value == null) keyIndex = 0; // Illegal values

            // A successful result pairs the key code with either a boxed byte value code or the
            // raw text value.
            return new Attribute(keyIndex, value);
        }

        /// <summary>
        /// Determines the minimum level of zoom an attribute can be rendered
        /// </summary>
        /// <param name="attributeKey"></param>
        /// <param name="attributeValue"></param>
        /// <returns></returns>
        public static byte DetermineLevelOfZoom(byte attributeKey, object attributeValue)
        {
            // Text attributes shown from bottom by default because name of features must fit
            //  inside the map area  (but some may disagree)
            if (attributeKey >= TextTagsStartIndex) return 0;

            // attributeKey must be between 1 and 63. A key of 0 gives index -1 and throws, and as
            // with decoding, attributeValue must be a boxed byte from 1 up to the array length.
            TagValue[] tagValues = enumTags[attributeKey - 1].Value;
            // For example, (1, (byte)2) reads "motorway" and returns 5, and (62, (byte)1) returns
            // 0 for admin_level "1".
            if (tagValues != null) return tagValues[(byte)attributeValue - 1].MinimalZoomLevel;

            // Keys with no value array, such as "shop" (code 12), fall back to MaxZoomLevel
            // whatever value is passed.
            return MaxZoomLevel;
        }

        #endregion
    }
}
