namespace Assets.Scripts.Item
{
    /// <summary>
    /// An item kind (its template id) and how many of it there are.
    /// </summary>
    public class ItemTemplate
    {
        private readonly int _itemTid;
        private int _ammountCnt;

        public ItemTemplate(int itemTid, int ammountCnt)
        {
            _itemTid = itemTid;
            _ammountCnt = ammountCnt;
        }

        public int GetItemTid()
        {
            return _itemTid;
        }

        public int GetAmmountCnt()
        {
            return _ammountCnt;
        }

        public void AddAmmountCnt(int cnt)
        {
            _ammountCnt += cnt;
        }
    }
}
