using System;

namespace ServiceConfig.Model
{
	/// <summary>
	/// A game goal an achievement can unlock on. Goals are loaded by GoalController into
	/// Global.Goals; NA stands for no goal.
	/// </summary>
	[Serializable]
	public class Goal
	{
		public static readonly Goal NA = new Goal() { Name = "N/A" };

		public string Name { get; set; }
		public long MaxProgress { get; set; }

		public Goal()
		{
			Name = String.Empty;
		}

		public Goal(Goal other)
		{
			Name = other.Name;
			MaxProgress = other.MaxProgress;
		}

		public bool IsValid()
		{
			return !string.IsNullOrEmpty(Name) && Name != NA.Name;
		}

		/// <summary>
		/// A goal read back from a project file is another instance than its Global.Goals entry,
		/// so goals are the same when their names are.
		/// </summary>
		public static bool operator ==(Goal a, Goal b)
		{
			if (ReferenceEquals(a, b))
			{
				return true;
			}
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			{
				return false;
			}
			return a.Name == b.Name;
		}

		public static bool operator !=(Goal a, Goal b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == (obj as Goal);
		}

		public override int GetHashCode()
		{
			return (Name ?? "").GetHashCode();
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
