namespace UC2CT.Model.Argument
{
    /// <summary>
    /// 達成度を持つアーギュメントの要素のインターフェース
    /// </summary>
    public interface IAchievableElement
    {
        /// <summary>
        /// 要素を識別するID
        /// </summary>
        string ObjectId { get; }

        /// <summary>
        /// 達成度（0から1）
        /// </summary>
        double Achievement { get; }
    }
}
