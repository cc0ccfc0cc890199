/*
 * Holds a theme group's name and its ThemeGroup config; the config is excluded from XML
 * serialization. Both constructors start CurrenIndex at DEFAULT_INDEX (-1). GroupColor is never
 * assigned here, so it keeps its default.
 */
using BookPainter.Domain.Configs;
using BookPainter.Managers;
using BookPainter.UI.MenuScene.Domain;
using SyroLio.Domain;
using UnityEngine;

namespace BookPainter.UI.ThemeScene.Domain
{
	public sealed class ThemeGroupModel : DomainObject
	{
		public const int DEFAULT_INDEX = -1;
		[System.Xml.Serialization.XmlIgnore]
		public readonly ThemeGroup Info;

		public readonly string ThemeName;

		public readonly Color GroupColor;

		public int CurrenIndex;

		public ThemeGroupModel()
		{
			CurrenIndex = DEFAULT_INDEX;
		}

		public ThemeGroupModel(string themeName, ThemeGroup info)
		{
			ThemeName = themeName;
			Info = info;
			CurrenIndex = DEFAULT_INDEX;
		}
	}
}
