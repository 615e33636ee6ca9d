/*
 * Defines the JSON shape of level and art data for Newtonsoft.Json. It uses plain property classes
 * for camera position and limits, enemies, tiles, obstacles, the player, background layers and
 * task settings. Each *Deserializing class wraps one top-level property, such as "Enemy" or
 * "Tile", so deserializing an object into that wrapper pulls out only that section and ignores the
 * rest. Vector2 values use Vector2Converter's X and Y object form. Enum fields are written as
 * names and read back through Enum.Parse or TypeConvert.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;

namespace Zalvavo
{
    public class ArtInformation
    {
        [JsonProperty("Name")]
        public List<string> Name { get; set; }
    }

    public class ArtInformationDeserializing
    {
        [JsonProperty("ArtInformation")]
        public ArtInformation ArtInformations { get; set; }
    }

    public class CameraInformation
    {
        [JsonProperty("Location")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 Location { get; set; }
    }

    public class CameraDeserializing
    {
        [JsonProperty("Camera")]
        public CameraInformation Camera { get; set; }
    }

    public class CameraRestrictInformation
    {
        [JsonProperty("Origin")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 Origin { get; set; }
        
        [JsonProperty("Final")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 Final { get; set; }
    }

    public class CameraRestrictDeserializing
    {
        /// <summary>
        /// NullValueHandling.Ignore leaves out a null value when writing and skips an explicit null
        /// when reading. Either way the property stays null, so readers must allow it to be absent.
        /// </summary>
        [JsonProperty("CameraRestrict", NullValueHandling = NullValueHandling.Ignore)]
        public CameraRestrictInformation CameraRestrictInformation { get; set; }
    }

    public class EnemyInformation
    {
        [JsonProperty("Type")]
        [JsonConverter(typeof(EnemyTypeEnumConverter))]
        public EnemyType Type { get; set; }

        [JsonProperty("Location")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 Location { get; set; }

        [JsonProperty("PatrolStartPosition")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 PatrolStartPosition { get; set; }

        [JsonProperty("PatrolEndPosition")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 PatrolEndPosition { get; set; }

        [JsonProperty("Score")]
        public int Score { set; get; }
    }

    public class EnemyDeserializing
    {
        [JsonProperty("Enemy")]
        public List<EnemyInformation> Enemys { get; set; }
    }

    public class EnemyTypeEnumConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Casts the boxed value to EnemyType and writes the member name; a value of another
            // type makes the cast throw.
            EnemyType t = (EnemyType)value;
            writer.WriteValue(((object)t).ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The token's raw value is cast to string and handed to TypeConvert, so which names
            // are accepted is decided there.
            string s = (string)reader.Value;
            EnemyType type = TypeConvert.StringConvertToEnemyType(s);

            return type;
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(String);
        }
    }

    public class TaskSizeInformation
    {
        [JsonProperty("Width")]
        public int Width { get; set; }

        [JsonProperty("Height")]
        public int Height { get; set; }
    }

    public class TaskBackGroundInformation
    {
        [JsonProperty("Layers")]
        public List<LayerInformation> Layers { get; set; }
    }

    public class TaskInformation
    {
        [JsonProperty("TaskGravity")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 TaskGravity { get; set; }

        [JsonProperty("TaskSizes")]
        public TaskSizeInformation TaskSizes { get; set; }

        [JsonProperty("EstimateScore")]
        public float EstimateScore { get; set; }

        /// <summary>
        /// In minutes.
        /// </summary>
        [JsonProperty("EstimateTime")]
        public float EstimateTime { get; set; }

        [JsonProperty("Material")]
        [JsonConverter(typeof(MaterialEnumConverter))]
        public AllMaterials Material { get; set; }

        [JsonProperty("TaskBackGround")]
        public TaskBackGroundInformation TaskBackGround { get; set; }
    }

    public class TaskDeserializing
    {
        [JsonProperty("TaskInformation")]
        public TaskInformation TaskInformation { get; set; }
    }

    public class LayerInformation
    {
        [JsonProperty("Location")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 Location { get; set; }

        [JsonProperty("LayerDepth")]
        public float LayerDepth { get; set; }

        [JsonProperty("AllLayerX")]
        public int AllLayerX { get; set; }

        [JsonProperty("AllLayerY")]
        public int AllLayerY { get; set; }

        [JsonProperty("AllLayerWidth")]
        public int AllLayerWidth { get; set; }

        [JsonProperty("AllLayerHeight")]
        public int AllLayerHeight { get; set; }

        [JsonProperty("AllLayerRadian")]
        public float AllLayerRadian { get; set; }

        [JsonProperty("AllLayerIndex")]
        public int AllLayerIndex { get; set; }

        [JsonProperty("Parallax")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 Parallax { get; set; }
    }

    public class TileInformation
    {
        [JsonProperty("Location")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 Location { get; set; }

        /// <summary>
        /// ItemConverterType applies Vector2Converter to each element, so Vertices is a JSON array
        /// of X and Y objects.
        /// </summary>
        [JsonProperty("Vertices", ItemConverterType = typeof(Vector2Converter))]
        public List<Vector2> Vertices { get; set; }

        [JsonProperty("Friction")]
        public float Friction { get; set; }
    }

    public class TileDeserializing
    {
        [JsonProperty("Tile")]
        public List<TileInformation> Tiles { get; set; }
    }

    public class ObstacleInformation
    {
        [JsonProperty("Type")]
        [JsonConverter(typeof(ObstacleTypeEnumConverter))]
        public ObstacleType Type { get; set; }

        [JsonProperty("Direct")]
        [JsonConverter(typeof(DirectionConverter))]
        public Directs Direct { get; set; }

        [JsonProperty("Location")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 Location { get; set; }

        [JsonProperty("SensorRadius")]
        public float SensorRadius { get; set; }

        [JsonProperty("SerialNumber")]
        public int SerialNumber { get; set; }

        [JsonProperty("TriggeredObstacle")]
        public List<int> TriggeredObstacle { get; set; }
    }

    public class ObstacleDeserializing
    {
        [JsonProperty("Obstacle")]
        public List<ObstacleInformation> Obstacles { get; set; }
    }

    public class PlayerInformation
    {
        [JsonProperty("Location")]
        [JsonConverter(typeof(Vector2Converter))]
        public Vector2 Location { get; set; }
    }

    public class PlayerDeserializing
    {
        [JsonProperty("Player")]
        public PlayerInformation Player { get; set; }
    }

    /// <summary>
    /// A Vector2 is the object {"X":..,"Y":..}.
    /// </summary>
    public class Vector2Converter : JsonConverter
    {
        /// <summary>
        /// Writes an object with exactly the X and Y keys as numbers, the same shape ReadJson
        /// expects.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            Vector2 v = (Vector2)value;
            writer.WriteStartObject();
            writer.WritePropertyName("X");
            writer.WriteValue(v.X);
            writer.WritePropertyName("Y");
            writer.WriteValue(v.Y);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loading the whole object moves the reader past it. Keys are matched case-sensitively
            // and other properties are ignored, so {"X": 3, "Y": -1.5} becomes (3, -1.5).
            Newtonsoft.Json.Linq.JObject o = Newtonsoft.Json.Linq.JObject.Load(reader);
            return new Vector2((float)o["X"], (float)o["Y"]);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Vector2);
        }
    }

    /// <summary>
    /// Writes Directs as its enum name and reads the name back.
    /// </summary>
    public class DirectionConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Enum ToString gives the member name, which ReadJson turns back into the value.
            writer.WriteValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Enum.Parse here is case-sensitive and throws ArgumentException on a name Directs
            // does not define.
            return (Directs)Enum.Parse(typeof(Directs), (string)reader.Value);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Directs);
        }
    }

    /// <summary>
    /// Writes ObstacleType as its enum name and reads it back through TypeConvert.
    /// </summary>
    public class ObstacleTypeEnumConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The name written by WriteJson is mapped back by TypeConvert rather than Enum.Parse.
            return TypeConvert.StringConvertToObstacleType((string)reader.Value);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(ObstacleType);
        }
    }

    /// <summary>
    /// Writes AllMaterials as its enum name and reads it back through TypeConvert.
    /// </summary>
    public class MaterialEnumConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // As with obstacles, TypeConvert decides which material names are accepted.
            return TypeConvert.StringConvertToMaterialType((string)reader.Value);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(AllMaterials);
        }
    }
}
