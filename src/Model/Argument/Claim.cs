using System;
using System.Collections.Generic;
using System.Linq;

using UC2CT.Model.Definition.Risk;
using UC2CT.Properties;

namespace UC2CT.Model.Argument
{
	/// <summary>
	/// Base class for all claims.
	/// </summary>
	[Serializable]
	public abstract class Claim : ArgumentElement, IAchievableElement
	{
		/// <summary>
		/// Gets a collection containing the child <see cref="Claim"/> elements.
		/// </summary>
		public IEnumerable<Claim> ChildClaims
		{
			get
			{
				return this.Children.OfType<Claim>();
			}
		}

		/// <summary>
		/// Gets a collection containing only the child <see cref="Claim"/> elements,
		/// which are <b>not</b> <see cref="RiskClaim"/>s.
		/// </summary>
		public IEnumerable<Claim> ChildClaimsExceptRiskClaim
		{
			get
			{
				return this.ChildClaims.Where(claim => !(claim is RiskClaim));
			}
		}

		/// <summary>
		/// Gets a collection containing the child <see cref="Evidence"/> elements.
		/// </summary>
		public IEnumerable<Evidence> ChildEvidences
		{
			get
			{
				return this.Children.OfType<Evidence>();
			}
		}

		private int _weight;

		/// <summary>
		/// Gets or sets the weight of this <see cref="Claim"/>, used for calculating
		/// the achievement value of its parent.
		/// </summary>
		public int Weight
		{
			get
			{
				return this._weight;
			}

			set
			{
				this._weight = value;
				this.OnWeightValueChanged();
			}
		}

		/// <summary>
		/// Gets the total weight of the <see cref="Claim"/> and
		/// all sibling <see cref="Claim"/>s.
		/// </summary>
		public int TotalWeight
		{
			get
			{
				int sum = 0;

				// Parent must be a Claim; a null or non-claim parent makes this throw. For sibling
				// weights 1, 1 and 2 the result is 4.
				if (((Claim)this.Parent).ChildClaims.Any())
				{
					sum = ((Claim)this.Parent).ChildClaims.Sum(claim => claim.Weight);
				}

				return sum;
			}
		}

		/// <summary>
		/// Gets the achievement value of this <see cref="ArgumentElement"/>.
		/// </summary>
		public double Achievement
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a collection of <see cref="Context"/>s this <see cref="Claim"/>
		/// is linked to.
		/// </summary>
		public IEnumerable<Context> Contexts
		{
			get
			{
				// A snapshot list is returned, so later relation changes do not show in it.
				return this.Relations.Select(rel => rel.Target).OfType<Context>().ToList();
			}
		}

		/// <summary>
		/// Gets a collection containing the child model
		/// elements respectively the support
		/// elements if defined in a xml.
		/// </summary>
		public override IList<ArgumentElement> Children
		{
			get
			{
				var collection = new List<ArgumentElement>();

				// Claim children sit one level down, under a strategy; evidence is linked
				// directly. Contexts are never children.
				foreach (Relation rel in this.Relations)
				{
					if (rel.Target is Strategy)
					{
						foreach (Relation strategyRelation in rel.Target.Relations)
						{
							if (strategyRelation.Target is Claim)
							{
								collection.Add(strategyRelation.Target);
							}
						}
					}
					else if (rel.Target is Evidence)
					{
						collection.Add(rel.Target);
					}
				}

				return collection;
			}
		}

		/// <summary>
		/// Gets the connected <see cref="Strategy"/> element.
		/// </summary>
		public Strategy Strategy
		{
			get
			{
				// Only the first strategy relation counts.
				return this.Relations.Select(rel => rel.Target).OfType<Strategy>().FirstOrDefault();
			}
		}

		/// <summary>
		/// Creates a <see cref="Claim"/>.
		/// </summary>
		public Claim()
		{
			// Parent is still null here, so setting Weight triggers no achievement update.
			this.Weight = 1;
		}

		/// <summary>
		/// Is called when the weight value has changed.
		/// </summary>
		private void OnWeightValueChanged()
		{
			if (!(this.Parent is Claim))
			{
				return;
			} 

			((Claim)this.Parent).UpdateAchievementValue();
		}

		/// <summary>
		/// Calculates the achievement value based on the achievements of the child elements.
		/// </summary>
		public void UpdateAchievementValue()
		{
			// Calculate Achievement value.
			if (this.ChildEvidences.Any())
			{
				// Evidence takes precedence. Its plain average is used and child claims are
				// ignored.
				this.Achievement =
					this.ChildEvidences
						.Sum(evidence => evidence.Achievement)
						/
						this.ChildEvidences.Count();
			}
			else
			{
				// The multiply happens in double first, so there is no integer division. Children
				// at 1.0 with weight 1 and 0.5 with weight 3 give 0.25 + 0.375 = 0.625. If every
				// sibling weight is 0, the result is NaN.
				this.Achievement = this.ChildClaims.Sum(claim => claim.Achievement * claim.Weight / claim.TotalWeight);
			}

			// Check if not last model element (Top goal).
			if (!(this.Parent is Claim))
			{
				// Propagation continues upward until a parent that is not a Claim, such as the top
				// claim's null parent.
				return;
			}

			((Claim)this.Parent).UpdateAchievementValue();
		}

		/// <summary>
		/// Removes the child element. If a child element has no other relations, it will be deleted recursive.
		/// </summary>
		/// <param name="element">child element to delete.</param>
		public override void DeleteChild(ArgumentElement element)
		{
			if (element is Claim)
			{
				// Child claims are held in the strategy's relations, so removal goes through
				// Strategy, which must be non-null.
				this.Strategy.DeleteChild(element);
			}
			else
			{
				base.DeleteChild(element);
			}

			this.UpdateAchievementValue();
		}

		/// <summary>
		/// Returns <c>true</c>, iff this <see cref="Claim"/>s have a
		/// <see cref="RiskClaim"/> (which is based on the specified risk definition) on the next level in
		/// the claim structure.
		/// </summary>
		/// <param name="definition">The definition of the risk type.</param>
		/// <returns></returns>
		public bool HasRiskClaim(RiskDefinitionElement definition)
		{
			// Definitions are compared by reference. A null definition matches any child claim
			// without a risk element.
			return this.ChildClaims.Any(c => c.RiskElement == definition);
		}
	}

	/// <summary>
	/// A claim referring to safety risks in a system.
	/// </summary>
	[Serializable]
	public class RiskClaim : Claim
	{
		/// <summary>
		/// Gets the content of this <see cref="RiskClaim"/>.
		/// </summary>
		public override string Content
		{
			get
			{
				// The getter rebuilds the text on every read and overwrites _content, so assigned
				// content never shows. ModelElement, QualityElement and RiskElement must all be
				// set.
				return this._content = string.Format(
					Resources.TEXT_RISK_GOAL,
					this.ModelElement.Name,
					this.QualityElement.Name,
					this.RiskElement.Name);
			}
		}

		/// <summary>
		/// Updates the risk of this <see cref="RiskClaim"/> and its deviations.
		/// </summary>
		/// <param name="risk">The new risk.</param>
		public void UpdateRiskElement(RiskDefinitionElement risk)
		{
			this.RiskElement = risk;

			var children = ChildClaims.OfType<RiskDeviationClaim>();
			foreach (RiskDeviationClaim devClaim in children)
			{
				devClaim.RiskElement = risk;
				// Deviations are rematched by name; a name missing from the new risk leaves
				// RiskDeviationElement null.
				devClaim.RiskDeviationElement = risk.Deviations.FirstOrDefault(d => d.Name == devClaim.RiskDeviationElement.Name);
			}
		}
	}

	/// <summary>
	/// A claim referring to one deviation of a safety risk in a system.
	/// </summary>
	[Serializable]
	public class RiskDeviationClaim : Claim
	{
		/// <summary>
		/// Gets the content of this <see cref="RiskDeviationClaim"/>.
		/// </summary>
		public override string Content
		{
			get
			{
				// This uses the same template as RiskClaim, with the deviation name in the third
				// slot.
				return this._content = string.Format(
					Resources.TEXT_RISK_GOAL,
					this.ModelElement.Name,
					this.QualityElement.Name,
					this.RiskDeviationElement.Name);
			}
		}
	}
}
