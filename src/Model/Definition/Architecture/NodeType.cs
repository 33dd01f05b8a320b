using System;

namespace UC2CT.Model.Definition.Architecture
{
    /// <summary>
    /// ノードのタイプを定義するクラス
    /// </summary>
    [Serializable]
    public class NodeType : ModelType
    {

    }

}
