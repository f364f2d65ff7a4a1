namespace FastBuf {
  /// <summary>
  /// One row of the drop pool table: the lowest level of a drop list (list -> scheme -> group ->
  /// pool). A pool names one reward type, the item ids that may drop and the amount.
  /// </summary>
  public class drop_pool_config : ConfigExtensible {
    public int drop_pool_id;
    public int drop_type;
    public string drop_item_entry;
    public int drop_item_param;
    public override void Deserialize(string buffer)
    {
      // Columns by position: id, reward type, item id list ("a,b,c"), amount.
      string[] vals = buffer.Split('\t');
      drop_pool_id = ParseDecInt(vals[0]);
      drop_type = ParseDecInt(vals[1]);
      drop_item_entry = vals[2];
      drop_item_param = ParseDecInt(vals[3]);
    }
    public override int getEntry() {
      return drop_pool_id;
    }
    public override string getStringEntry() {
      return string.Empty;
    }
  }
}
