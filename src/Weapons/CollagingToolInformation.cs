/*
 * Describes one placed part for JSON layouts: its kind, its X and Y position and its facing,
 * stored under the keys ToolType, X, Y and Direct. The kind goes through AllToolEnumConverter,
 * which writes the enum name and maps the name back when reading. The facing uses
 * DirectionConverter.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Zalvavo.Weapons
{
    public class CollagingToolInformation
    {
        //武器のタイプ
        [JsonConverter(typeof(AllToolEnumConverter))]
        [JsonProperty(PropertyName = "ToolType")]
        public AllTools Type { get; set; }

        //武器を配置するX座標
        [JsonProperty(PropertyName = "X")]
        public int X { get; set; }

        //武器を配置するY座標
        [JsonProperty(PropertyName = "Y")]
        public int Y { get; set; }

        //武器の向き用可能な値はDirection.cs
        [JsonConverter(typeof(DirectionConverter))]
        [JsonProperty(PropertyName = "Direct")]
        public Directs Direct { get; set; }
    }

	public class AllToolEnumConverter : JsonConverter
	{
		//ファイルに書く度
		public override void WriteJson (JsonWriter writer, object value, JsonSerializer serializer)
		{
			// The written name is exactly the string ReadJson compares against, so saved values
			// read back for the sixteen names ReadJson lists.
			AllTools t = (AllTools)value;
			writer.WriteValue (t.ToString () );
		}
		//ファイルから読む度
		public override object ReadJson (JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			//ファイルから文字列で読む
			var val = (string)reader.Value;
			// Stays null when the text matches none of the names, including a null token or
			// different letter case, because the comparisons are exact.
			AllTools? result = null;
			//変換させる
			if (val == "Core") {
				result = AllTools.Core;
			} else if (val == "Generator") {
				result = AllTools.Generator;
			} else if (val == "Cart") {
				result = AllTools.Cart;
			} else if (val == "AccelationDevice") {
				result = AllTools.AccelationDevice;
			} else if (val == "ChaseMissile") {
				result = AllTools.ChaseMissile;
			} else if (val == "DoubleBarrel") {
				result = AllTools.DoubleBarrel;
			} else if (val == "DrillBarrel") {
				result = AllTools.DrillBarrel;
			} else if (val == "Iron") {
				result = AllTools.Iron;
			} else if (val == "MonoBarrel") {
				result = AllTools.MonoBarrel;
			} else if (val == "Mortar") {
				result = AllTools.Mortar;
			} else if (val == "Patriot") {
				result = AllTools.Patriot;
			} else if (val == "Shield") {
				result = AllTools.Shield;
			} else if (val == "Shotgun") {
				result = AllTools.Shotgun;
			} else if (val == "ShotRopeDevice") {
				result = AllTools.ShotRopeDevice;
			} else if (val == "SniperRifle") {
				result = AllTools.SniperRifle;
			}else if(val== "Flamegun")
			{
				result = AllTools.Flamegun;
			}
			return result;
		}

		//変換するか判断する部分
		public override bool CanConvert (Type objectType)
		{
			// Returns true only for string. When the converter is attached through the
			// JsonConverter attribute, Json.NET uses it for that property without consulting this.
			return objectType == typeof(string);
		}
	}
}
