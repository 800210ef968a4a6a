/*
 * Tracks the set of 16-bit STY values registered for one UID. Each method first checks that the
 * given id equals UID and returns false otherwise, so a call for another ID never matches or
 * changes the list.
 */
using System;
using System.Collections.Generic;

namespace Biomedical
{
    public class RequestItem
    {
        public List<UInt16> STY;
        public string UID;

        public RequestItem()
        {
            UID = "0000000000000000";
            STY = new List<UInt16>();
        }

        public bool isFindSty(string id, UInt16 sty)
        {
            if (UID.Equals(id))
            {
                if (STY.IndexOf(sty) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        public bool addSty(string id, UInt16 sty)
        {
            if (UID.Equals(id))
            {
                // Adding a value that is already present returns false, which keeps STY free of
                // duplicates.
                if (STY.IndexOf(sty) >= 0) return false;
                else
                {
                    STY.Add(sty);
                    return true;
                }
            }
            return false;
        }

        public bool delSty(string id, UInt16 sty)
        {
            if (UID.Equals(id))
            {
                if (STY.IndexOf(sty) >= 0)
                {
                    // Removes the value and returns true; a value not in the list gives false.
                    STY.Remove(sty);
                    return true;
                }
            }
            return false;
        }
    }
}
