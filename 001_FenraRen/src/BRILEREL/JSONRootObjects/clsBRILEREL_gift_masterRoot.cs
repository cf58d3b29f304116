/*
 * Wraps a list of gift items; the list is null until assigned.
 */
using System.Collections.Generic;

namespace BRILEREL.JSONRootObjects
{
  public  class clsBRILEREL_gift_masterRoot
    {
        public List<clsBRILEREL_gift_master> clsBRILEREL_gift_masterRootObj { get; set; }
    }
}
