/*
 * Defines the drawing-tools config and its built-in defaults. The config holds an array of
 * DrawToolModel entries, and CreateDefault fills it with six hand-written tools, one for each
 * ToolType used here, then returns it. Every default entry shares the radius range 10 to 80. Three
 * of them reuse one 15-colour palette that matches, value for value, the colours built by
 * InternalDataConfig.CreateColorData, so index 0 here is the colour named Yellow there.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

namespace BookPainter.Domain.Configs {
	/// <summary>
	/// Config whose only data is Models. Nothing here validates an entry, so rules such as
	/// MinRadius not exceeding MaxRadius hold only because the defaults below keep them.
	/// </summary>
	public sealed class DrawToolsConfig : Config<DrawToolsConfig, XmlSerializationPolicy> {
		public const string FILE_NAME = "DrawToolsConfig.xml";
		/// <summary>
		/// One entry per tool, in array order. The constructor gives this an empty array, so it is
		/// non-null before any data is assigned.
		/// </summary>
		public DrawToolModel[] Models;

		/// <summary>
		/// Starts with an empty Models array rather than null, so a fresh config can be iterated or
		/// have its Length read without a null check.
		/// </summary>
		public DrawToolsConfig() : base(FILE_NAME) {
			Models = new DrawToolModel[0];
		}

		/// <summary>
		/// Builds the default tool set from scratch on each call with nothing cached, so each
		/// caller gets its own arrays and can change them without touching another caller's copy.
		/// </summary>
		public static DrawToolsConfig CreateDefault() {
			// Goes through the public constructor, so the base Config receives FILE_NAME here just
			// as it does for any other instance.
			var config = new DrawToolsConfig();

			// Fixed at six slots, indices 0 to 5. Adding a tool means raising this size too: an
			// assignment to index 6 would throw IndexOutOfRangeException, and a slot left unfilled
			// would stay null.
			config.Models = new DrawToolModel[6];
			// Pencil is a colour-only tool with MinDistance 0 and the shared 15-entry palette. Its
			// patternNames is an empty array, not null, as for the other colour-only tools.
			config.Models[0] = new DrawToolModel(minRadius: 10, 
			                                     maxRadius: 80, 
			                                     minDistance: 0, 
			                                     toolType: ToolType.Pencil, 
			                                     toolColors: new Color[]{ new Color(1f, 0.8671f, 0.28125f, 1), 
			                                     						  new Color(0.9531f, 0.4726f, 0.2656f, 1), 
			                                     						  new Color(0.9531f, 0.25f, 0.2695f, 1),
			                                     						  new Color(0.7265f, 0.2539f, 0.4335f, 1),
			                                     						  new Color(0.3671f, 0.7539f, 1, 1),
			                                     						  new Color(0.25f, 0.4023f, 0.7617f, 1),
			                                     						  new Color(0.707f, 0.8632f, 0.3046f, 1),
			                                     						  new Color(0.2109f, 0.6132f, 0.4531f, 1),
			                                     						  new Color(1f, 0.9375f, 0.7304f, 1),
			                                     						  new Color(1f, 0.75f, 0.6289f, 1),
			                                     						  new Color(1f, 0.5156f, 0.6835f, 1),
			                                     						  new Color(0.6015f, 0.3867f, 0.8632f, 1),
			                                     						  new Color(0.4882f, 1f, 0.9492f, 1),
			                                     						  new Color(0.4218f, 0.3828f, 0.4335f, 1),
			                                     						  new Color(0.5898f, 0.2695f, 0.246f, 1)
			                                     						},
			                                     patternNames: new string[]{});
			// PatternPencil is the reverse of the colour tools: toolColors is empty, and
			// patternNames lists 15 names, Patterns-01 through Patterns-15, zero-padded to two
			// digits.
			config.Models[1] = new DrawToolModel(minRadius: 10, 
			                                     maxRadius: 80, 
			                                     minDistance: 0, 
			                                     toolType: ToolType.PatternPencil, 
			                                     toolColors: new Color[]{}, 
			                                     patternNames: new string[]{ "Patterns-01",
				                                                             "Patterns-02",
				                                                             "Patterns-03",
				                                                             "Patterns-04",
				                                                             "Patterns-05",
				                                                             "Patterns-06",
				                                                             "Patterns-07",
				                                                             "Patterns-08",
				                                                             "Patterns-09",
				                                                             "Patterns-10",
				                                                             "Patterns-11",
				                                                             "Patterns-12",
				                                                             "Patterns-13",
				                                                             "Patterns-14",
				                                                             "Patterns-15"});
			// Grafity has the same radius range, MinDistance and 15 colours as Pencil, entry for
			// entry, and no patterns. It differs from Pencil only in ToolType.
			config.Models[2] = new DrawToolModel(minRadius: 10, 
			                                     maxRadius: 80, 
			                                     minDistance: 0, 
			                                     toolType: ToolType.Grafity, 
			                                     toolColors: new Color[]{ new Color(1f, 0.8671f, 0.28125f, 1), 
			                                     						  new Color(0.9531f, 0.4726f, 0.2656f, 1), 
			                                     						  new Color(0.9531f, 0.25f, 0.2695f, 1),
			                                     						  new Color(0.7265f, 0.2539f, 0.4335f, 1),
			                                     						  new Color(0.3671f, 0.7539f, 1, 1),
			                                     						  new Color(0.25f, 0.4023f, 0.7617f, 1),
			                                     						  new Color(0.707f, 0.8632f, 0.3046f, 1),
			                                     						  new Color(0.2109f, 0.6132f, 0.4531f, 1),
			                                     						  new Color(1f, 0.9375f, 0.7304f, 1),
			                                     						  new Color(1f, 0.75f, 0.6289f, 1),
			                                     						  new Color(1f, 0.5156f, 0.6835f, 1),
			                                     						  new Color(0.6015f, 0.3867f, 0.8632f, 1),
			                                     						  new Color(0.4882f, 1f, 0.9492f, 1),
			                                     						  new Color(0.4218f, 0.3828f, 0.4335f, 1),
			                                     						  new Color(0.5898f, 0.2695f, 0.246f, 1)
			                                     						},
			                                     patternNames: new string[]{});
			// Brush repeats the Pencil settings as well, so after this call Models[0], [2] and [3]
			// hold equal values in separate array instances.
			config.Models[3] = new DrawToolModel(minRadius: 10, 
			                                     maxRadius: 80, 
			                                     minDistance: 0, 
			                                     toolType: ToolType.Brush, 
			                                     toolColors: new Color[]{ new Color(1f, 0.8671f, 0.28125f, 1), 
			                                     						  new Color(0.9531f, 0.4726f, 0.2656f, 1), 
			                                     						  new Color(0.9531f, 0.25f, 0.2695f, 1),
			                                     						  new Color(0.7265f, 0.2539f, 0.4335f, 1),
			                                     						  new Color(0.3671f, 0.7539f, 1, 1),
			                                     						  new Color(0.25f, 0.4023f, 0.7617f, 1),
			                                     						  new Color(0.707f, 0.8632f, 0.3046f, 1),
			                                     						  new Color(0.2109f, 0.6132f, 0.4531f, 1),
			                                     						  new Color(1f, 0.9375f, 0.7304f, 1),
			                                     						  new Color(1f, 0.75f, 0.6289f, 1),
			                                     						  new Color(1f, 0.5156f, 0.6835f, 1),
			                                     						  new Color(0.6015f, 0.3867f, 0.8632f, 1),
			                                     						  new Color(0.4882f, 1f, 0.9492f, 1),
			                                     						  new Color(0.4218f, 0.3828f, 0.4335f, 1),
			                                     						  new Color(0.5898f, 0.2695f, 0.246f, 1)
			                                     						},
			                                     patternNames: new string[]{});
			// Purpurina is the only default with a nonzero MinDistance, 20, and the only one that
			// sets both colours and patterns. It has 15 colours of its own rather than the shared
			// palette, and 15 names, Purpurina1 to Purpurina15, without zero padding. One of its
			// colours is written as component-over-255 fractions, which still yields floats in the
			// 0 to 1 range that Color takes.
			config.Models[4] = new DrawToolModel(minRadius: 10, 
			                                     maxRadius: 80, 
			                                     minDistance: 20, 
			                                     toolType: ToolType.Purpurina, 
			                                     toolColors: new Color[]{ new Color(0.9609f, 0.8039f, 0.2851f, 1), 
			                                     						  new Color(0.9609f, 0.5039f, 0.1718f, 1), 
			                                     						  new Color(0.9609f, 0.2421f, 0.1406f, 1),
			                                     						  new Color(0.75f, 0.125f, 0.2187f, 1),
			                                     						  new Color(61.0f/255, 135.0f/255, 247.0f/255, 1),
			                                     						  new Color(0.1679f, 0.2031f, 0.7421f, 1),
			                                     						  new Color(0.4921f, 0.8125f, 0.2968f, 1),
			                                     						  new Color(0.1914f, 0.5234f, 0.3281f, 1),
			                                     						  new Color(1f, 0.8554f, 0.7265f, 1),
			                                     						  new Color(1f, 0.7265f, 0.4726f, 1),
			                                     						  new Color(0.9609f, 0.4179f, 0.5273f, 1),
			                                     						  new Color(0.5195f, 0.2773f, 0.9606f, 1),
			                                     						  new Color(0.3906f, 0.7242f, 0.9606f, 1),
			                                     						  new Color(0.3867f, 0.3164f, 0.4507f, 1),
			                                     						  new Color(0.6132f, 0.2304f, 0.1406f, 1)
			                                     						},
			                                     patternNames: new string[]{ "Purpurina1",
				                                                             "Purpurina2",
				                                                             "Purpurina3",
				                                                             "Purpurina4",
				                                                             "Purpurina5",
				                                                             "Purpurina6",
				                                                             "Purpurina7",
				                                                             "Purpurina8",
				                                                             "Purpurina9",
				                                                             "Purpurina10",
				                                                             "Purpurina11",
				                                                             "Purpurina12",
				                                                             "Purpurina13",
				                                                             "Purpurina14",
				                                                             "Purpurina15"});

			// Ereaser carries a single colour, Color.white, which is (1, 1, 1, 1), and no
			// patterns.
			config.Models[5] = new DrawToolModel(minRadius: 10, 
			                                     maxRadius: 80, 
			                                     minDistance: 0, 
			                                     toolType: ToolType.Ereaser, 
			                                     toolColors: new Color[]{ Color.white},
			                                     patternNames: new string[]{});
			
			// Every slot from 0 to 5 is filled by this point, so no entry in Models is null.
			return config;
		}
		
	}
}
