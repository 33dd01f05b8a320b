using System;
using System.Collections.Generic;
using System.Linq;

namespace UC2CT.Model.Argument
{
	/// <summary>
	/// Links the elements in a goal structure.
	/// </summary>
	[Serializable]
	public class Strategy : ArgumentElement
	{
		/// <summary>
		/// Gets a collection containing the child model
		/// elements respectively the support
		/// elements if defined in a xml.
		/// </summary>
		public override IList<ArgumentElement> Children
		{
			get
			{
				// A new empty list is built on every call, so adding to it never changes this
				// strategy.
				return new List<ArgumentElement>();
			}
		}

		/// <summary>
		/// Gets the connected <see cref="Claim"/>s.
		/// </summary>
		public IEnumerable<Claim> Claims
		{
			get
			{
				return this.Relations.Select(rel => rel.Target).OfType<Claim>().ToList();
			}
		}

		/// <summary>
		/// Gets the connected <see cref="Context"/>s.
		/// </summary>
		public IEnumerable<Context> Contexts
		{
			get
			{
				return this.Relations.Select(rel => rel.Target).OfType<Context>().ToList();
			}
		}

		/// <summary>
		/// Removes the child element. If a child element has no other relations, it will be deleted recursive.
		/// </summary>
		/// <param name="element">child element to delete.</param>
		public override void DeleteChild(ArgumentElement element)
		{
			// Iterate over a copy so that removing from Relations inside the loop does not change
			// the sequence being enumerated.
			List<Relation> relations = this.Relations.ToList();

			foreach (Relation rel in relations)
			{
				if (rel.Target == element)
				{
					this.Relations.Remove(rel);
				}
			}

			// A strategy left without any claim removes itself from its parent.
			if (!this.Claims.Any())
			{
				this.Parent.DeleteChild(this);
			}
		}
	}
}
