/*
 * Records the last command line DIOProtocol sent and its reply, which is null after a failure.
 */
using System;

namespace LANNOTRA.CmdStructure
{
    public class CmdDebug
    {
        public string cmdName;
        public string sent = String.Empty;
        public string reply = String.Empty;

        public CmdDebug(string name)
        {
            cmdName = name;
        }
    }
}
