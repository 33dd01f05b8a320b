/*
 * Defines the argument's leaf element kinds. Evidence holds an achievement value between 0 and 1
 * and passes each change up to a parent claim. Architecture and quality claims build their text
 * from model and quality names when none was given. Relation is the link stored on a source
 * element.
 */
using System;
using UC2CT.Model.Definition.Risk;
using UC2CT.Properties;

namespace UC2CT.Model.Argument
{
    /// <summary>
    /// アーギュメントのコンテキスト情報を持つクラス
    /// </summary>
    [Serializable]
    public class Context : ArgumentElement
    {
    }

    /// <summary>
    /// エビデンスの情報を持つクラス
    /// </summary>
    [Serializable]
    public class Evidence : ArgumentElement, IAchievableElement
    {
        #region fields
        /// <summary>
        /// フィールド
        /// </summary>
        private double _achievement;
        #endregion
        #region constructor_and_methods
        // コンストラクタ
        public Evidence()
        {
            // This goes through the setter while Parent is still null, so no claim is updated.
            Achievement = 0;
        }

        private void OnAchievementValueChanged()
        {
            // 親がゴールのときには，ゴールの達成値を更新
            if (!(Parent is Claim))
            {
                return;
            }
            ((Claim)Parent).UpdateAchievementValue();
        }
        #endregion

        #region properties
        /// <summary>
        /// プロパティ
        /// </summary>
        public double Achievement
        {
            get { return _achievement; }
            set
            {
                // A value outside 0 to 1 throws before anything is stored. A valid value is
                // stored, and a Claim parent recomputes its achievement even if the value is
                // unchanged.
                if (value < 0 || value > 1)
                {
                    throw new InvalidOperationException(Resources.ERR_INVALID_OPERATION);
                }
                else
                {
                    _achievement = value;
                }
                // レスポンダの達成値に反映
                OnAchievementValueChanged();
            }
        }
        #endregion
    }

    [Serializable]
    public class ArchitectureClaim : Claim
    {
        #region constructors_and_methods
        // コンストラクタ
        public ArchitectureClaim()
        {
        }

        #endregion

        #region properties
        /// <summary>
        /// プロパティ
        /// </summary>
        public override string Content
        {
            get
            {
                // Only the getter is overridden, so the base setter still stores _content. Without
                // set content, the text is formatted from ModelElement.Name and
                // QualityElement.Name, which must both be non-null. The result is cached, so later
                // renames do not change it.
                if (!(_content is null))
                {
                    return base.Content;
                }
                return _content = string.Format(Resources.TEXT_GOAL, ModelElement.Name, QualityElement.Name);
            }
        }
        #endregion
    }

    [Serializable]
    public class QualityClaim : Claim
    {
        #region constructors_and_methods
        // コンストラクタ
        public QualityClaim()
        {
        }

        #endregion

        #region properties
        /// <summary>
        /// プロパティ
        /// </summary>
        public override string Content
        {
            get
            {
                // Uses the same lazy, cached formatting as ArchitectureClaim.
                if (!(_content is null))
                {
                    return base.Content;
                }
                return _content = string.Format(Resources.TEXT_GOAL, ModelElement.Name, QualityElement.Name);
            }
        }
        #endregion
    }

    /// <summary>
    /// アーギュメントの要素間に存在する依存関係を表すクラス
    /// </summary>
    [Serializable]
    public class Relation : ArgumentElement
    {
        private string GetProvisionalName()
        {
            return "(" + Source.ModelElement.Name + "," + Target.ModelElement.Name + ")";
        }

        #region properties
        /// <summary>
        /// プロパティ
        /// </summary>
        public ArgumentElement Source { get; set; }

        public ArgumentElement Target { get; set; }
        #endregion
    }
}
