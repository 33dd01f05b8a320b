/*
 * Reads the model definition XML from a folder. It builds a system model, node and relation types
 * keyed by name, and node and relation instances keyed by id. Structural elements are checked by
 * FormatAssert, which throws FormatException. Duplicate names or ids throw from Dictionary.Add,
 * and loading never empties the tables, so Clear must run before loading again. Argument code
 * reads NodeTypes, RelationTypes and SystemModel, and calls GetModelInstances to expand type
 * claims into instance claims.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UC2CT.Properties;

namespace UC2CT.Model.Definition.Architecture
{
    /// <summary>
    /// アーキテクチャの定義情報を持つクラス
    /// </summary>
    [Serializable]
    public class ArchitectureDefinitionModel
    {
        #region methods_and_constructor
        /// <summary>
        /// アーキテクチャ定義ファイルを読み込むメソッド
        /// </summary>
        /// <param name="path">定義ファイルが格納されているパス</param>
        public void LoadDefinition(string path)
        {
            // パスを結合
            var filePath = Path.Combine(path, Resources.FILE_MODEL_DEFINITION);

            // 定義ファイル読み込み
            var root = XElement.Load(filePath);

            // ルート要素の書式チェック
            FormatAssert(root.Name == "modelDefinition");

            // The expected layout is modelDefinition/model with a name attribute, then
            // types/nodes, types/relations, instances/nodes and instances/relations. If any of
            // these is missing, loading stops with FormatException.
            var model = root.Element("model");
            FormatAssert(model != null);

            var nameAttr = model.Attribute("name");
            FormatAssert(nameAttr != null);

            // システム情報を生成
            SystemModel = new SystemModel() { Name = nameAttr.Value };

            // モデルノード定義・モデルリレーション定義を読み込む
            var types = model.Element("types");
            FormatAssert(types != null);
            var nodesElement = types.Element("nodes");
            FormatAssert(nodesElement != null);
            // Each child element's text is both the key and the type name, so two entries with the
            // same text throw ArgumentException.
            foreach (var node in nodesElement.Elements())
            {
                _nodeTypes.Add(node.Value, new NodeType() { Name = node.Value });
            }

            var relationsElement = types.Element("relations");
            FormatAssert(relationsElement != null);
            foreach (var relation in relationsElement.Elements())
            {
                _relationTypes.Add(relation.Value, new RelationType() { Name = relation.Value });
            }

            // モデルノードのインスタンス化情報，リレーションのインスタンス化情報を読み込む
            var instancesElement = model.Element("instances");
            FormatAssert(instancesElement != null);
            // ノード
            var nodes = instancesElement.Element("nodes");
            FormatAssert(nodes != null);

            // Only child elements named node are read. The id and type attributes and the element
            // text become the instance. An unknown type name leaves Type null because GetNodeType
            // returns null on a miss.
            foreach (var node in nodes.Elements("node"))
            {
                var id = node.Attribute("id").Value;
                _nodeInstances.Add(id, new NodeInstance()
                {
                    Type = GetNodeType(node.Attribute("type").Value),
                    Id = node.Attribute("id").Value,
                    Name = node.Value
                });
            }
            var relations = instancesElement.Element("relations");
            FormatAssert(relations != null);
            // Node instances are loaded first, so a relation without text can build its default
            // name from its source and target instances. For example, a source named Web and a
            // target named DB give (Web, DB). Both ids must resolve, because the Name of each
            // lookup result is read directly.
            foreach (var relation in relations.Elements("relation"))
            {
                var id = relation.Attribute("id").Value;
                _relationInstances.Add(id, new RelationInstance()
                {

                    Type = GetRelationType((relation.Attribute("type").Value)),
                    Id = relation.Attribute("id").Value,
                    SourceId = relation.Attribute("source").Value,
                    TargetId = relation.Attribute("target").Value,
                    Name = string.IsNullOrEmpty(relation.Value) ? "(" + GetModelInstanceById(relation.Attribute("source").Value).Name + ", " + GetModelInstanceById(relation.Attribute("target").Value).Name + ")" : relation.Value
                });
            }
        }

        /// <summary>
        /// 型名を指定して，対応する型の要素を取得するメソッド
        /// </summary>
        /// <param name="typeName">型名</param>
        /// <returns>型の要素（見つからない場合，null）</returns>
        private NodeType GetNodeType(string typeName)
        {
            NodeType elementType = null;
            _nodeTypes.TryGetValue(typeName, out elementType);
            return elementType;
        }

        private RelationType GetRelationType(string typeName)
        {
            RelationType elementType = null;
            _relationTypes.TryGetValue(typeName, out elementType);
            return elementType;
        }

        /// <summary>
        /// 形式チェックをするメソッド
        /// </summary>
        /// <param name="assertion">判定する条件式</param>
        private void FormatAssert(bool assertion)
        {
            if (!assertion)
            {
                throw new FormatException(Resources.ERR_MODEL_DEFINITION_FILE);
            }
        }

        /// <summary>
        /// 型を指定して，対応するインスタンスのコレクションを返すメソッド
        /// </summary>
        /// <param name="type">取得するインスタンスがインスタンス化して生成された要素の型</param>
        /// <returns></returns>
        public IEnumerable<ModelInstance> GetModelInstances(ModelType type)
        {
            // ノードの型が指定された場合
            if (type is NodeType)
            {
                // Matching is by reference on Type, and the result is a lazy query over the live
                // dictionary values. Any other ModelType subclass gets null.
                return NodeInstances.Where((ins) => ins.Type == type);
            }
            // リレーションの型が指定された場合
            else if (type is RelationType)
            {
                return RelationInstances.Where((ins) => ins.Type == type);
            }
            return null;
        }

        public ModelInstance GetModelInstanceById(string id)
        {
            NodeInstance node;

            // Node ids are searched before relation ids, and the result is null when neither table
            // holds the id.
            if (_nodeInstances.TryGetValue(id, out node))
            {
                return node;
            }
            else
            {
                RelationInstance relation;
                if (_relationInstances.TryGetValue(id, out relation))
                {
                    return relation;
                }

            }
            return null;
        }

        #region clear_and_add_methods
        // 重複チェック付きの追加メソッド群
        public void Clear()
        {
            // Empties all four tables and leaves SystemModel unchanged.
            _nodeTypes.Clear();
            _relationTypes.Clear();
            _nodeInstances.Clear();
            _relationInstances.Clear();
        }

        /// <summary>
        /// Dictionary.Add rejects a duplicate name or id by throwing ArgumentException, and entries
        /// added before the duplicate stay in the table.
        /// </summary>
        public void AddNodeTypes(IEnumerable<NodeType> nodeTypes)
        {
            foreach(var type in nodeTypes)
            {
                _nodeTypes.Add(type.Name, type);
            }
        }

        public void AddRelationTypes(IEnumerable<RelationType> relationTypes)
        {
            foreach (var type in relationTypes)
            {
                _relationTypes.Add(type.Name, type);
            }
        }


        public void AddNodeInstances(IEnumerable<NodeInstance> nodeInstances)
        {
            foreach (var node in nodeInstances)
            {
                _nodeInstances.Add(node.Id, node);
            }
        }

        public void AddRelationInstances(IEnumerable<RelationInstance> relationInstances)
        {
            foreach (var relation in relationInstances)
            {
                _relationInstances.Add(relation.Id, relation);
            }
        }

        #endregion
        #endregion

        #region fields
        /// <summary>
        /// フィールド
        /// </summary>
        private readonly IDictionary<string, NodeType> _nodeTypes = new Dictionary<string, NodeType>();
        /// <summary>
        /// Types are keyed by name and instances by their id. The properties below expose each
        /// table's Values.
        /// </summary>
        private readonly IDictionary<string, RelationType> _relationTypes = new Dictionary<string, RelationType>();
        private readonly IDictionary<string, NodeInstance> _nodeInstances = new Dictionary<string, NodeInstance>();
        private readonly IDictionary<string, RelationInstance> _relationInstances = new Dictionary<string, RelationInstance>();
        #endregion

        #region properties

        /// <summary>
        /// プロパティ
        /// </summary>
        public SystemModel SystemModel { get; set; }

        /// <summary>
        /// モデルノード型の定義情報
        /// </summary>
        public IEnumerable<NodeType> NodeTypes { get { return _nodeTypes.Values; } }

        /// <summary>
        /// モデルリレーション型の定義情報
        /// </summary>
        public IEnumerable<RelationType> RelationTypes { get { return _relationTypes.Values; } }

        /// <summary>
        /// モデルノードのインスタンス化情報
        /// </summary>
        public IEnumerable<NodeInstance> NodeInstances { get { return _nodeInstances.Values; } }

        /// <summary>
        /// モデルリレーションのインスタンス化情報
        /// </summary>
        public IEnumerable<RelationInstance> RelationInstances { get { return _relationInstances.Values; } }
        #endregion
    }
}
