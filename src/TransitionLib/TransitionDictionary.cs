/*
 * The transition table is built once, the first time the class is used. It holds a few fixed
 * entries, then one entry for each enum value or enum-value pair, keyed by the group name, a dot
 * and the enum member names. Each entry maps to a delegate that takes the duration and rectangle
 * and returns a fresh transition with its settings applied.
 */
namespace TransitionLib
{
	using System;
	using System.Collections.Generic;
	using SlideShowProject;

	/// <summary>
	/// Every transition by its key "Group.Variant", one key for each combination of the settings its
	/// class has; project files name these keys in Path and DisabledEffects.
	/// </summary>
	public static class TransitionDictionary
	{
		public static readonly TransitionCreator DefaultCreator =
			(ADuration, ARect) => new FadeTransition(ADuration, ARect);

		/// <summary>
		/// Static fields initialize in the order they are written, so DefaultCreator is already set
		/// when CreateSelector stores it under "Fade.Normal". Moving this line above DefaultCreator
		/// would store null there.
		/// </summary>
		public static readonly Dictionary<string, TransitionCreator> Selector = CreateSelector();

		private static Dictionary<string, TransitionCreator> CreateSelector()
		{
			var Result = new Dictionary<string, TransitionCreator>()
			{
				{"Fade.Normal", DefaultCreator},
				{"FadeFx.Normal", (ADuration, ARect) => new FadeFxTransition(ADuration, ARect)},
				{"Square.Normal", (ADuration, ARect) => new SquareTransition(ADuration, ARect)},
				{"Test.DoubleRotateWipe", (ADuration, ARect) => new TestTransition(ADuration, ARect)},
			};

			// Each loop adds one key per enum member, built from the member's name. Renaming a
			// member changes its key and breaks any project file that names the old one. The
			// foreach variable is a fresh one on each pass, so every delegate keeps its own
			// Direction.
			foreach (WipeDirection Direction in Enum.GetValues(typeof(WipeDirection)))
				Result.Add("Wipe." + Direction, (ADuration, ARect) =>
					new WipeTransition(ADuration, ARect) { WipeDirection = Direction });

			foreach (SplitDirection Direction in Enum.GetValues(typeof(SplitDirection)))
				Result.Add("Split." + Direction, (ADuration, ARect) =>
					new SplitTransition(ADuration, ARect) { SplitDirection = Direction });

			foreach (BlindsDirection Direction in Enum.GetValues(typeof(BlindsDirection)))
				Result.Add("Blinds." + Direction, (ADuration, ARect) =>
					new BlindsTransition(ADuration, ARect) { Direction = Direction });

			foreach (CheckerboardDirection Direction in Enum.GetValues(typeof(CheckerboardDirection)))
				Result.Add("Checkerboard." + Direction, (ADuration, ARect) =>
					new CheckerboardTransition(ADuration, ARect) { Direction = Direction });

			foreach (ZoomFadeDirection Direction in Enum.GetValues(typeof(ZoomFadeDirection)))
				Result.Add("ZoomFade." + Direction, (ADuration, ARect) =>
					new ZoomFadeTransition(ADuration, ARect) { Direction = Direction });

			// Both names are joined with no separator: a direction A with a position B gives
			// "Box.AB". The number of keys is the product of the two enums' member counts.
			// Dictionary.Add throws if two joined names coincide, which would make the whole class
			// fail to initialize.
			foreach (BoxDirection Direction in Enum.GetValues(typeof(BoxDirection)))
				foreach (BoxCenterPosition Position in Enum.GetValues(typeof(BoxCenterPosition)))
					Result.Add("Box." + Direction + Position, (ADuration, ARect) =>
						new BoxTransition(ADuration, ARect) { BoxDirection = Direction, BoxCenterPosition = Position });

			foreach (Box4Direction Direction in Enum.GetValues(typeof(Box4Direction)))
				foreach (Box4TransitionType Type in Enum.GetValues(typeof(Box4TransitionType)))
					Result.Add("Box4." + Direction + Type, (ADuration, ARect) =>
						new Box4Transition(ADuration, ARect) { Direction = Direction, TransitionType = Type });

			foreach (RotateKind Kind in Enum.GetValues(typeof(RotateKind)))
				foreach (RotateDirection Direction in Enum.GetValues(typeof(RotateDirection)))
					Result.Add("Rotate." + Kind + Direction, (ADuration, ARect) =>
						new RotateTransition(ADuration, ARect) { Kind = Kind, Direction = Direction });

			return Result;
		}
	}
}
