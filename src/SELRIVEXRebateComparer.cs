/*
 * Orders rebates with IsGeneric false ahead of generic ones, then by Name using the
 * culture-sensitive string.Compare.
 */
using System.Collections.Generic;

namespace RaldeNex.Rebates
{
    public class SELRIVEXRebateComparer : IComparer<SELRIVEXRebate>
    {
        public int Compare(SELRIVEXRebate x, SELRIVEXRebate y)
        {
            int result = (x.IsGeneric ? 1 : 0).CompareTo(y.IsGeneric ? 1 : 0);
            if (result == 0)
                result = string.Compare(x.Name, y.Name);
            return result;
        }
    }
}
