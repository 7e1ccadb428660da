// Stand-in for Redemption (Outlook's MAPI, a host these machines lack): plain classes so that the
// program compiles and runs. No COM class is registered, so creating a session from its class id
// fails as on a machine without Outlook, and the profile list stays empty.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Redemption
{
    public class RDOProfiles : IEnumerable
    {
        private readonly List<string> m_lstNames = new List<string>();
        public int Count { get { return m_lstNames.Count; } }
        public IEnumerator GetEnumerator() { return m_lstNames.GetEnumerator(); }
    }

    public class RDOPstStore { }

    public class RDOSession
    {
        public RDOProfiles Profiles { get { return new RDOProfiles(); } }

        public RDOPstStore LogonPstStore(string Path, object Format, object DisplayName, object Password, object Encryption)
        {
            throw new NotSupportedException("Microsoft Outlook (MAPI) is not installed.");
        }
    }
}
