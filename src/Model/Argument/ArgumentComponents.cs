/*
 * Builds and edits an assurance argument tree of claims, strategies, contexts and evidence, linked
 * by Relation objects stored on each source element. ArgumentModel first creates a top claim. It
 * then decomposes the current terminal claims either by architecture (node and relation goals,
 * then types, then instances) or by the quality attribute tree, and later by risk and risk
 * deviation on claims the caller selects. Claims and per-deviation evidence are registered in a
 * dictionary keyed by ObjectId. The instance claims and leaf quality claims are kept as the next
 * terminal claims. Readable ids come from a per-model counter. Deletion walks children first and
 * then unregisters each element.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UC2CT.Model.Definition.Architecture;
using UC2CT.Model.Definition.Quality;
using UC2CT.Model.Definition.Risk;
using UC2CT.Properties;

namespace UC2CT.Model.Argument
{
    /// <summary>
    /// アーギュメントの要素情報を持つ抽象クラス
    /// </summary>
    [Serializable]
    public abstract class ArgumentElement
    {
        #region fields
        /// <summary>
        /// フィールド
        /// </summary>
        protected string _content;
        #endregion

        #region properties
        /// <summary>
        /// プロパティ
        /// 各要素のアサーションの文字列を取得・設定する
        /// </summary>
        public virtual string Content { get { return _content is null ? "" : _content; } set { _content = value; } }

        /// <summary>
        /// 要素の説明を取得・設定する
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 要素の全ての子要素を取得する
        /// </summary>
        public virtual IList<ArgumentElement> Children { get { return new List<ArgumentElement>(); } }

        /// <summary>
        /// A GUID string fixed in the constructor. ArgumentModel uses it as the key of its element
        /// dictionary, unlike Id, which is the readable label such as G0.
        /// </summary>
        public string ObjectId { get; private set; }

        /// <summary>
        /// 要素同士のIDを取得・設定する
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// モデル要素を取得・設定する
        /// </summary>
        public ArchitecturDefinitionElement ModelElement { get; set; }

        /// <summary>
        /// 品質要素を取得・設定する
        /// </summary>
        public QualityDefinitionElement QualityElement { get; set; }

        /// <summary>
        /// リスク要素を取得・設定する
        /// </summary>
        public RiskDefinitionElement RiskElement { get; set; }

        /// <summary>
        /// In this model it is set only on claims created per risk deviation and stays null on
        /// every other element.
        /// </summary>
        public RiskDeviation RiskDeviationElement { get; set; }

        /// <summary>
        /// この要素が参照している関係の依存
        /// </summary>
        public List<Relation> Relations { get; private set; }

        /// <summary>
        /// 親ノードを取得・設定する
        /// </summary>
        public ArgumentElement Parent;

        #endregion

        #region constructor_and_methods
        // コンストラクタ
        protected ArgumentElement()
        {
            // Each element gets its own GUID and an empty relation list, so Relations is never
            // null and the element can be registered under ObjectId at once.
            ObjectId = Guid.NewGuid().ToString();
            Relations = new List<Relation>();

        }

        /// <summary>
        /// 要素のアサーションの文字列を返す
        /// </summary>
        /// <returns>要素のアサーションの文字列</returns>
        public override string ToString()
        {
            return Content;
        }

        /// <summary>
        /// Deletes the subtree depth-first. Children go first, then the parent drops its relation
        /// to this element, then the Parent link is cleared, and finally the element is passed to
        /// DeleteFromManager on the project info. Parent must be set when this runs.
        /// </summary>
        public void Delete()
        {
            DeleteChild();
            Parent.DeleteChild(this);
            Parent = null;
            Globals.ThisAddIn.ProjectInfo.DeleteFromManager(this);
        }

        /// <summary>
        /// Children in this base class is a fresh empty list on every read, so nothing is deleted
        /// here unless a subclass overrides Children.
        /// </summary>
        private void DeleteChild()
        {
            foreach (var child in Children)
            {
                child.Delete();
            }
        }

        /// <summary>
        /// Removes at most one relation, the first whose Target is element. The break right after
        /// Remove ends the enumeration, which could not continue over a list that has just changed.
        /// </summary>
        public virtual void DeleteChild(ArgumentElement element)
        {
            // 削除対象要素を参照しているリレーションを削除
            foreach (var rel in Relations.Where(rel => rel.Target == element))
            {
                Relations.Remove(rel);
                break;

            }
        }
        #endregion

    }

    /// <summary>
    /// アーギュメントの要素集合を持つクラス
    /// </summary>
    [Serializable]
    public class ArgumentModel
    {
        #region static_fileds
        /// <summary>
        /// Marks unsaved changes. Because the field is NonSerialized, a deserialized model starts
        /// with it false, and Clear also resets it.
        /// </summary>
        [NonSerialized]private bool _dirty;

        public bool Dirty { get { return _dirty; } set { _dirty = value; } }
        /// <summary>
        /// アーギュメントの要素に振られるIDを管理するクラス
        /// </summary>
        [Serializable]
        private class IDManager
        {
            private int m_ClaimCounter = 0;
            private int m_StrategyCounter = 0;
            private int m_ContextCounter = 0;
            private int m_EvidenceCounter = 0;
            /// <summary>
            /// Each element type has its own post-incremented counter, so the first claim is G0 and
            /// the next G1, while the first strategy is S0. Any other type gets an empty id and
            /// moves no counter. The counters are serialized with the model, so they continue after
            /// a reload; Clear replaces the manager to restart them at zero.
            /// </summary>
            public string GetId(Type type)
            {
                if (type == typeof(Claim))
                {
                    return "G" + m_ClaimCounter++;
                }
                else if (type == typeof(Strategy))
                {
                    return "S" + m_StrategyCounter++;
                }
                else if (type == typeof(Context))
                {
                    return "C" + m_ContextCounter++;
                }
                else if (type == typeof(Evidence))
                {
                    return "Sn" + m_EvidenceCounter++;
                }
                else
                {
                    return "";
                }
            }
        }
        #endregion

        #region fields
        /// <summary>
        /// フィールド
        /// </summary>
        private IDManager _idManager = new IDManager();
        /// <summary>
        /// Only claims and the per-deviation evidence are registered here. Strategies, contexts and
        /// other elements made by CreateArgumentElement are not, so GetElement cannot find them.
        /// </summary>
        private readonly Dictionary<string, ArgumentElement> _elements = new Dictionary<string, ArgumentElement>();
        /// <summary>
        /// Instance claims from architecture decomposition; GetTerminalClaims returns them as the
        /// next claims to decompose.
        /// </summary>
        private readonly List<Claim> _instanceClaims = new List<Claim>();
        /// <summary>
        /// Claims whose quality attribute has no children; GetTerminalClaims returns them after
        /// quality decomposition.
        /// </summary>
        private readonly List<Claim> _qualityAttributeClaims = new List<Claim>();
        #endregion

        #region constructors_and_methods
        public ArgumentModel(Definition.DefinitionModel definitionModel)
        {
            DefinitionModel = definitionModel;
        }

        /// <summary>
        /// トップゴールを生成するメソッド
        /// </summary>
        public void CreateTopGoal()
        {
            // The top claim is an ArchitectureClaim without explicit content, so its text is
            // formatted from the system model name and the root quality attribute name when first
            // read.
            TopClaim = CreateClaim<ArchitectureClaim>(DefinitionModel.ModelDefinitionModel.SystemModel, DefinitionModel.QualityDefinitionModel.RootQualityAttribute);
            _dirty = true;
        }

        /// <summary>
        /// アーキテクチャを基準として分解するメソッド
        /// </summary>
        public void DecomposeByArchitecture()
        {
            var terminalClaims = GetTerminalClaims();
            foreach (var claim in terminalClaims)
            {
                // Before any decomposition the terminal list holds only TopClaim; if no top goal
                // exists yet, the method returns without marking the model dirty.
                if (claim is null)
                {
                    return;
                }

                // 子ゴールを生成して，claimに関係づける
                var childClaims = new List<Claim>();

                // These two goals have no ModelElement, so their content is passed in explicitly;
                // otherwise ArchitectureClaim would format its text from ModelElement.Name.
                var content = string.Format(Resources.TEXT_NODE_GOAL, claim.QualityElement.Name);
                var nodeGoal = CreateClaim<ArchitectureClaim>(null, claim.QualityElement, null, null, content);
                childClaims.Add(nodeGoal);

                content = string.Format(Resources.TEXT_RELATION_GOAL, claim.QualityElement.Name);
                var relationGoal = CreateClaim<ArchitectureClaim>(null, claim.QualityElement, null, null, content);
                childClaims.Add(relationGoal);

                var strategy = CreateArgumentElement<Strategy>(Resources.TEXT_DECOMPOSE_STRUCTURE);
                // The node goal and the relation goal hang under the terminal claim through one
                // structure strategy. That strategy gets a context naming the system and the model
                // definition file.
                RelateElements(claim, strategy, childClaims);

                var contextContent = DefinitionModel.ModelDefinitionModel.SystemModel.Name + "\n" + Resources.TEXT_MODEL_DEFINITION + "\n" + Resources.FILE_MODEL_DEFINITION;
                CreateConnectContext(strategy, contextContent);

                // Each goal gets one child claim per node or relation type. Each type claim then
                // gets one claim per model instance of that type.
                var nodeTypeClaims = CreateTypeClaims(nodeGoal, DefinitionModel.ModelDefinitionModel.NodeTypes);
                var relationTypeClaims = CreateTypeClaims(relationGoal, DefinitionModel.ModelDefinitionModel.RelationTypes);

                CreateInstanceClaims(nodeTypeClaims);
                CreateInstanceClaims(relationTypeClaims);
            }
            _dirty = true;
        }

        /// <summary>
        /// 品質属性を基準として分解するメソッド
        /// </summary>
        public void DecomposeByQualityAttribute()
        {
            var terminalClaims = GetTerminalClaims();

            // Every terminal claim receives a full copy of the attribute tree below the root. When
            // architecture decomposition ran first, these are the instance claims, so each
            // instance gets its own attribute claims.
            foreach (var claim in terminalClaims)
            {
                var attributes = DefinitionModel.QualityDefinitionModel.RootQualityAttribute.ChildAttributes;
                CreateAttributeClaims(claim, attributes);
            }
            _dirty = true;
        }

        /// <summary>
        /// リスクを基準として分解するメソッド
        /// </summary>
        /// <param name="objectIDs">分解する要素のIDリスト</param>
        /// <param name="risks">分解するのに用いるリスク定義のコレクション</param>
        public void DecomposeByRisk(IEnumerable<string> objectIDs, System.Collections.IEnumerable risks)
        {
            // A null id list is ignored without marking the model dirty. Each id must resolve to a
            // Claim, as CanDecomposeByRisk checks; the cast result is dereferenced directly here.
            if (objectIDs is null)
            {
                return;
            }
            foreach (var id in objectIDs)
            {
                var childClaims = new System.Collections.ObjectModel.Collection<Claim>();
                var claim = GetElement(id) as Claim;

                // リスク定義ごとにリスクゴールを生成
                foreach (var risk in risks.OfType<RiskDefinitionElement>())
                {
                    // 既に同じリスクゴールが生成されている場合は，生成しない
                    if (claim.HasRiskClaim(risk))
                    {
                        // Running this again on the same claim skips risks it already has, so only
                        // newly listed risk definitions add claims.
                        continue;
                    }

                    // リスクゴールを生成
                    var riskClaim = CreateClaim<RiskClaim>(claim.ModelElement, claim.QualityElement, risk);
                    // リスク逸脱状態ごとにリスク逸脱ゴールを生成
                    DecomposeByRiskDeviation(riskClaim, risk);

                    childClaims.Add(riskClaim);
                }

                // リスクに基づいた分解のための方策を生成
                Strategy strategy;
                // A claim that already has a strategy reuses it, and the new risk claims join that
                // strategy. RelateElements then adds no second claim-to-strategy relation. Only a
                // newly created strategy gets a risk definition context.
                if (claim.Strategy is null)
                {
                    strategy = CreateArgumentElement<Strategy>(Resources.TEXT_DECOMPOSE_RISK);
                    var contextContent = DefinitionModel.ModelDefinitionModel.SystemModel.Name + "\n" + Resources.TEXT_RISK_DEFINITION + "\n" + Resources.FILE_RISK_DEFINITION;
                    CreateConnectContext(strategy, contextContent);
                }
                else
                {
                    strategy = claim.Strategy;
                }

                RelateElements(claim, strategy, childClaims);

                // ゴールの達成度を更新
                claim.UpdateAchievementValue();
            }
            _dirty = true;
        }

        /// <summary>
        /// リスク逸脱状態ごとにリスク逸脱ゴールを生成するメソッド
        /// </summary>
        /// <param name="claim"></param>
        /// <param name="risk"></param>
        private void DecomposeByRiskDeviation(RiskClaim claim, RiskDefinitionElement risk)
        {
            // Each deviation yields a claim carrying this claim's model and quality elements, the
            // risk and the deviation, plus one evidence node directly below it. The title read
            // needs ModelElement, RiskDeviationElement and QualityElement to be non-null.
            var childClaims = new System.Collections.ObjectModel.Collection<RiskDeviationClaim>();

            // リスク逸脱ゴールを生成
            foreach (var deviation in risk.Deviations)
            {
                var deviationClaim = CreateClaim<RiskDeviationClaim>(claim.ModelElement, claim.QualityElement, risk, deviation);
                childClaims.Add(deviationClaim);

                // 常に存在するエビデンスを生成する
                var alwaysEvidence = CreateArgumentElement<Evidence>(string.Format(Resources.TEXT_EVIDENCE_TITLE, deviationClaim.ModelElement.Name + "\n" + deviationClaim.RiskDeviationElement.Name + deviationClaim.QualityElement.Name));
                // CreateArgumentElement does not register elements, so this evidence is added by
                // hand. Its Parent becomes the deviation claim through RelateElements.
                _elements.Add(alwaysEvidence.ObjectId, alwaysEvidence);

                RelateElements(deviationClaim, alwaysEvidence);
            }

            // リスクの逸脱状態ごとの分解に対する方策を生成
            var strategy = CreateArgumentElement<Strategy>(Resources.TEXT_DECOMPOSE_RISK_DEVIATION);
            var contextContent = DefinitionModel.ModelDefinitionModel.SystemModel.Name + "\n" + Resources.TEXT_RISK_DEFINITION + "\n" + Resources.FILE_RISK_DEFINITION;
            CreateConnectContext(strategy, contextContent);

            // One strategy per risk claim groups all of its deviation claims. With no deviations,
            // the strategy is still created and linked, but it has no children.
            RelateElements(claim, strategy, childClaims);
        }

        /// <summary>
        /// アーキテクチャを基準として分解できるか判定するメソッド
        /// </summary>
        /// <returns></returns>
        public bool CanDecomposeByArchitecture()
        {
            // トップゴールが生成済みで，かつアーキ図の分解が未実行であればtrue
            return !(TopClaim is null) && !HasArchitectureClaim;
        }

        /// <summary>
        /// 品質属性で分解できるか判定するメソッド
        /// </summary>
        /// <returns></returns>
        public bool CanDecomposeByQuality()
        {
            // トップゴールが生成済みで，かつ品質属性木に基づく分解が未実行であればtrue
            return !(TopClaim is null) && !HasQualityClaim;
        }

        /// <summary>
        /// リスクゴールで分解できるか判定するメソッド
        /// </summary>
        /// <param name="objectIDs"></param>
        /// <returns></returns>
        public bool CanDecomposeByRisk(IEnumerable<string> objectIDs)
        {
            if (objectIDs is null || !objectIDs.Any())
            {
                return false;
            }

            // アーキテクチャによる分解と品質属性による分解が未実施であれば分解不可
            if (!HasArchitectureClaim || !HasQualityClaim)
            {
                // Risk decomposition requires both the architecture decomposition and the quality
                // decomposition to exist.
                return false;
            }
            foreach (var id in objectIDs)
            {
                var element = GetElement(id) as Claim;
                // A claim qualifies only if it is not a risk or deviation claim and its
                // ChildClaimsExceptRiskClaim is empty. One id that resolves to nothing or to a
                // non-claim rejects the whole set.
                if (element is null || element is RiskClaim || element is RiskDeviationClaim || element.ChildClaimsExceptRiskClaim.Any())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 削除できるかどうかを判定するメソッド
        /// </summary>
        /// <param name="objectIDs"></param>
        /// <returns></returns>
        public bool CanDeleteElement(IEnumerable<string> objectIDs)
        {
            if (objectIDs is null || !objectIDs.Any())
            {
                return false;
            }
            foreach(var id in objectIDs)
            {
                var element = GetElement(id);
                // Only risk claims may be deleted. An unknown id resolves to null, which is not a
                // RiskClaim, so it also rejects the whole set.
                if(!(element is RiskClaim))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 品質属性ごとにゴールを生成するメソッド
        /// </summary>
        /// <param name="parentClaim">属性を受け取り，ゴールを生成する対象となるクレーム</param>
        /// <param name="attributes">パラメータとして受け取った品質属性木</param>
        private void CreateAttributeClaims(Claim parentClaim, IEnumerable<QualityDefinitionElement> attributes)
        {
            // An empty attribute list ends the recursion before a strategy is made, so leaf claims
            // get no strategy or context.
            if (!attributes.Any())
            {
                return;
            }
            var childClaims = new List<Claim>();
            foreach (var attribute in attributes)
            {
                // 属性ごとにゴールを生成
                var qualityGoal = CreateClaim<QualityClaim>(parentClaim.ModelElement, attribute);
                childClaims.Add(qualityGoal);
                // 子属性に対しても再帰処理
                CreateAttributeClaims(qualityGoal, attribute.ChildAttributes);

                // ゴールの最下部のゴールの集合を取得しておく
                if (!attribute.ChildAttributes.Any())
                {
                    // The recursion is depth-first. Example: root children A and B, where A has
                    // child A1, give claims A, A1 and B, and only A1 and B are recorded as leaves.
                    _qualityAttributeClaims.Add(qualityGoal);
                }
            }
            // 生成したクレーム群と，その上位要素を方策で紐づけを行う
            var strategy = CreateArgumentElement<Strategy>(Resources.TEXT_DECOMPOSE_QUALITYATTRIBUTE);
            RelateElements(parentClaim, strategy, childClaims);

            var contextContent = DefinitionModel.ModelDefinitionModel.SystemModel.Name + "\n" + Resources.TEXT_QUALITY_DEFINITION + "\n" + Resources.FILE_QUALITY_DEFINITION;
            CreateConnectContext(strategy, contextContent);
        }

        /// <summary>
        /// モデルタイプごとにゴールを生成するメソッド
        /// </summary>
        /// <param name="parentClaim"></param>
        /// <param name="types"></param>
        /// <returns>返り値：生成したゴールのコレクション</returns>
        private IEnumerable<Claim> CreateTypeClaims(Claim parentClaim, IEnumerable<ModelType> types)
        {
            var claims = new List<Claim>();
            // タイプごとにゴールを生成
            foreach (var type in types)
            {
                // Type claims carry the ModelType as their ModelElement, which
                // CreateInstanceClaims relies on.
                var typeClaim = CreateClaim<ArchitectureClaim>(type, parentClaim.QualityElement);
                claims.Add(typeClaim);
            }
            // 生成したクレーム群と，その上位要素を方策で紐づけ
            var strategy = CreateArgumentElement<Strategy>(Resources.TEXT_DECOMPOSE_MODEL_TYPE);
            // The strategy is created and linked even when types is empty, and no context is
            // attached at this level.
            RelateElements(parentClaim, strategy, claims);
            return claims;
        }

        /// <summary>
        /// パラメータとして受け取ったタイプゴールに対してアーキテクチャ特化型の要素へ展開するためのメソッド
        /// （要するにインスタンスを生成して，パラメータとして受け取ったゴールに方策で紐づける）
        /// </summary>
        /// <param name="parentClaims"></param>
        private void CreateInstanceClaims(IEnumerable<Claim> parentClaims)
        {
            // The claims list is reused for each parent and cleared after use, so each instance
            // strategy links only that parent's instances, while _instanceClaims collects all of
            // them.
            var claims = new List<Claim>();
            foreach (var pClaim in parentClaims)
            {
                // parentClaimのタイプを見て，対応したインスタンスのゴールを生成する
                var type = pClaim.ModelElement as ModelType;
                System.Diagnostics.Contracts.Contract.Assert(type != null);

                // GetModelInstances matches the node or relation type object itself.
                var instances = DefinitionModel.ModelDefinitionModel.GetModelInstances(type);
                foreach (var ins in instances)
                {
                    var instanceClaim = CreateClaim<ArchitectureClaim>(ins, pClaim.QualityElement);

                    claims.Add(instanceClaim);
                }
                var strategy = CreateArgumentElement<Strategy>(Resources.TEXT_DECOMPOSE_MODEL_INSTANCE);
                RelateElements(pClaim, strategy, claims);

                _instanceClaims.AddRange(claims);
                claims.Clear();
            }
        }

        /// <summary>
        /// ゴールを生成するメソッド
        /// </summary>
        /// <typeparam name="T">生成する型の要素</typeparam>
        /// <param name="model">モデル要素の定義</param>
        /// <param name="attribute">品質属性要素の定義</param>
        /// <param name="risk">リスク要素の定義</param>
        /// <param name="deviation">リスク逸脱状態の定義</param>
        /// <param name="content">ゴールのアサーション</param>
        /// <returns>生成した要素</returns>
        private T CreateClaim<T>(ArchitecturDefinitionElement model = null, QualityDefinitionElement attribute = null, RiskDefinitionElement risk = null, RiskDeviation deviation = null, string content = null) where T : Claim, new()
        {
            // Whatever T is, every claim takes its id from the Claim counter, so all claim kinds
            // share one G sequence. The claim is then registered under its ObjectId.
            var claim = new T()
            {
                Id = _idManager.GetId(typeof(Claim)),
                ModelElement = model,
                QualityElement = attribute,
                RiskElement = risk,
                RiskDeviationElement = deviation,
                Content = content
            };
            _elements.Add(claim.ObjectId, claim);
            return claim;
        }

        /// <summary>
        /// アーギュメントの構成要素（ゴール，エビデンス，コンテキストなど）を生成するメソッド
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private T CreateArgumentElement<T>(string content) where T : ArgumentElement, new()
        {
            // The id comes from the counter for T itself, so strategies, contexts and evidence
            // have separate sequences. The element is not registered in _elements.
            var element = new T()
            {
                Id = _idManager.GetId(typeof(T)),
                Content = content
            };
            return element;
        }


        /// <summary>
        /// リレーション情報を生成するメソッド
        /// </summary>
        /// <param name="source">リレーションの依存元の要素</param>
        /// <param name="target">リレーションの依存先の要素</param>
        private void CreateRelation(ArgumentElement source, ArgumentElement target)
        {
            // The relation is stored only on the source, so navigation runs from parent to child.
            // The Relation gets its own ObjectId but is never registered.
            var relation = new Relation() { Source = source, Target = target };
            source.Relations.Add(relation);
        }

        /// <summary>
        /// 親要素とそれに対する方策で関係づけるメソッド
        /// </summary>
        /// <param name="parent">親要素</param>
        /// <param name="strategy">親要素と子要素を関係づける方策</param>
        /// <param name="children">親要素に紐づける子要素のコレクション</param>
        private void RelateElements(Claim parent, Strategy strategy, IEnumerable<ArgumentElement> children)
        {
            if (parent is null)
            {
                return;
            }
            // When parent.Strategy already equals strategy, no second relation from the parent is
            // added, which lets DecomposeByRisk reuse a strategy.
            if (parent.Strategy is null || parent.Strategy != strategy)
            {
                CreateRelation(parent, strategy);
            }
            strategy.Parent = parent;

            foreach (var child in children)
            {
                CreateRelation(strategy, child);
                // Children get the claim rather than the strategy as Parent, so Delete on a child
                // calls DeleteChild on the claim.
                child.Parent = parent;
            }
        }

        /// <summary>
        /// 親要素と子要素を関係づけるメソッド
        /// </summary>
        /// <param name="parent">親要素</param>
        /// <param name="child">子要素</param>
        private void RelateElements(ArgumentElement parent, ArgumentElement child)
        {
            if (parent is null || child is null)
            {
                return;
            }
            // Used for evidence under a deviation claim. The evidence's Parent becomes that claim,
            // so later Achievement changes on the evidence update the claim.
            CreateRelation(parent, child);
            child.Parent = parent;
        }


        /// <summary>
        /// コンテキストを生成して，関係づけるメソッド
        /// </summary>
        /// <param name="element">コンテキストの根元となる要素</param>
        /// <param name="content">コンテキストのアサーション</param>
        private void CreateConnectContext(ArgumentElement element, string content)
        {
            var context = CreateArgumentElement<Context>(content);

            // Only a relation from element to the context is made; the context's Parent stays
            // unset, and the context is not registered.
            CreateRelation(element, context);
        }

        /// <summary>
        /// 終端のゴールの集合を返すメソッド
        /// （アーキテクチャ属性が一つでもあったら，その階層はインスタンスゴールであることが確定，したがってsingleにせず，byをアーキとする）
        /// </summary>
        private IEnumerable<Claim> GetTerminalClaims()
        {
            // Before any decomposition, the only terminal claim is TopClaim. After architecture
            // decomposition alone, the terminal claims are the instance claims; after quality
            // decomposition alone, they are the leaf quality claims. When both lists are
            // non-empty, the method returns null.
            if (!_instanceClaims.Any() && !_qualityAttributeClaims.Any())
            {
                // まだ未分解状態であれば，トップゴールがターミナルゴール
                return new List<Claim>() { TopClaim };
            }
            else if (!_qualityAttributeClaims.Any())
            {
                return _instanceClaims;
            }
            else if (!_instanceClaims.Any())
            {
                return _qualityAttributeClaims;
            }
            return null;
        }

        /// <summary>
        /// アーギュメントのクレームツリーを作り直すメソッド
        /// </summary>
        public void Clear()
        {
            // Resets the tree and the id counters so ids restart at G0, S0 and so on.
            // DefinitionModel is kept and the model is marked clean.
            TopClaim = null;
            _elements.Clear();
            _instanceClaims.Clear();
            _qualityAttributeClaims.Clear();
            _idManager = new IDManager();
            _dirty = false;
        }

        public ArgumentElement GetElement(string objectId)
        {
            ArgumentElement element;
            // Returns null for an unknown id; a null objectId throws from the dictionary.
            _elements.TryGetValue(objectId, out element);
            return element;
        }

        /// <summary>
        /// Returns the deepest level reached below element, counted on from count. The count rises
        /// once, at the first child, so all siblings share a level. Example: called with 0 on a top
        /// claim whose strategy has one claim, the strategy is at 1 and the claim at 2, so the
        /// result is 2.
        /// </summary>
        public int GetArgumentElementLayerCount(ArgumentElement element, int count)
        {
            var maximumCount = count;
            foreach (var child in element.Children)
            {
                if (child == element.Children.First())
                {
                    count++;
                }
                var result = GetArgumentElementLayerCount(child, count);
                if (result > maximumCount)
                {
                    maximumCount = result;
                }
            }
            return maximumCount;
        }

        /// <summary>
        /// Computes the same depth as GetArgumentElementLayerCount and also records where T
        /// elements appear. start is written only while it is 0, taking the level of the first T
        /// met other than TopClaim, and end takes the same level. end then grows whenever a first
        /// child of type T sits deeper. A null element gives 0.
        /// </summary>
        public int GetElementLayerCount<T>(ArgumentElement element, int count, ref int start, ref int end) where T : ArgumentElement
        {
            if (element is null)
            {
                return 0;
            }
            if (element is T)
            {
                if (element != TopClaim)
                {
                    if (start == 0)
                    {
                        start = end = count;
                    }

                }
            }
            var maximumCount = count;
            foreach (var child in element.Children)
            {
                if (child == element.Children.First())
                {
                    count++;
                    if (child is T)
                    {
                        if (count > end)
                        {
                            end = count;
                        }
                    }

                }
                var result = GetElementLayerCount<T>(child, count, ref start, ref end);
                if (result > maximumCount)
                {
                    maximumCount = result;
                }
            }
            return maximumCount;
        }
        #endregion


        #region delete_methods

        public void DeleteElement(IEnumerable<string> objectIDs)
        {
            if (objectIDs is null)
            {
                return;
            }

            // The query is deferred, so each id is looked up just before its element is deleted,
            // after earlier deletions have run. Ids that resolve to null are skipped.
            var deleteElements = from objectID in objectIDs
                                 select GetElement(objectID) into element
                                 where element != null
                                 select element;

            foreach (var element in deleteElements)
            {
                element.Delete();
            }

            // The model is marked dirty even when no id resolved.
            _dirty = true;
        }

        public void DeleteFromManager(ArgumentElement element)
        {
            // An element that is not registered is left alone.
            if (_elements.ContainsKey(element.ObjectId))
            {
                _elements.Remove(element.ObjectId);
            }
        }

        public void UpdateRiskDefinitions()
        {
            var removeIds = new List<string>();
            // Each risk claim is matched to the current risk definitions by name. If the
            // definition is missing or IsReplaceableRiskDefinition rejects it, the claim is queued
            // for removal; otherwise UpdateRiskElement gives the claim the new definition. Removal
            // runs only after the loop, so _elements does not change while it is being read.
            var riskClaims = _elements.Values.OfType<RiskClaim>().ToList();
            foreach (var claim in riskClaims)
            {
                var definition = DefinitionModel.RiskDefinitionModel.GetRisk(claim.RiskElement.Name);
                if(definition is null)
                {
                    removeIds.Add(claim.ObjectId);
                    continue;
                }
                if (!DefinitionModel.IsReplaceableRiskDefinition(definition))
                {
                    removeIds.Add(claim.ObjectId);
                }
                else
                    claim.UpdateRiskElement(definition);
            }
            DeleteElement(removeIds);
        }
        #endregion

        #region properties
        /// <summary>
        /// プロパティ
        /// </summary>
        public bool HasArchitectureClaim { get { return _elements.Values.Where(e => e is ArchitectureClaim).Any((e) => e != TopClaim); } }

        /// <summary>
        /// HasArchitectureClaim excludes TopClaim because TopClaim is itself an ArchitectureClaim.
        /// These three properties only test whether any registered element of the type exists.
        /// </summary>
        public bool HasQualityClaim { get { return _elements.Values.OfType<QualityClaim>().Any(); } }

        public bool HasRiskClaim { get { return _elements.Values.OfType<RiskClaim>().Any(); } }

        public bool HasEvidence { get { return _elements.Values.OfType<Evidence>().Any(); } }

        /// <summary>
        /// ゴールに参照される定義情報を取得
        /// </summary>
        public Definition.DefinitionModel DefinitionModel { get; private set; }

        /// <summary>
        /// アーギュメントの最上位のクレームを取得
        /// </summary>
        public Claim TopClaim { get; set; }

        #endregion
    }
}
