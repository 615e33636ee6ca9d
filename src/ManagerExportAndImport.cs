using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Newtonsoft.Json;

namespace Zalvavo
{
    /// <summary>
    /// Each class mirrors one level JSON shape; the *Deserializing classes wrap the top-level key.
    /// </summary>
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
        /// With Ignore, a null "CameraRestrict" is skipped and the property stays null.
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

    /// <summary>
    /// Writes EnemyType as its enum name and reads it back through TypeConvert.
    /// </summary>
    public class EnemyTypeEnumConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            EnemyType t = (EnemyType)value;
            writer.WriteValue(((object)t).ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // The token must be a JSON string; the cast throws on numbers or objects.
            string s = (string)reader.Value;
            EnemyType type = TypeConvert.StringConvertToEnemyType(s);

            return type;
        }

        /// <summary>
        /// Applied by attribute on EnemyInformation.Type, where Json.NET uses the converter without
        /// asking CanConvert.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(String);
        }
    }

}
