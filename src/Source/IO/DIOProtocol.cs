using System;

using LANNOTRA.CmdStructure;

namespace LANNOTRA
{
    // Text lines over TCP: "RC <ch>" is answered with the count, "CC <ch>" with "OK", anything the module lacks with "ERR".
    public static class DIOProtocol
    {
        /// <summary>
        /// Returns 0 with diCnt set, or -1 on a failed send, "ERR" or any non-numeric reply, where
        /// TryParse leaves diCnt 0.
        /// </summary>
        public static short ReadDICnt(CIO io, ref CmdDebug cDbg, int chIndex, ref uint diCnt)
        {
            string reply = Send(io, ref cDbg, "RC " + chIndex);
            if (reply == null || !uint.TryParse(reply, out diCnt))
                return -1;
            return 0;
        }

        public static short ClearDICnt(CIO io, ref CmdDebug cDbg, int chIndex)
        {
            if (Send(io, ref cDbg, "CC " + chIndex) != "OK")
                return -1;
            return 0;
        }

        /// <summary>
        /// Any exception becomes a null reply, so callers see a failure only as null; cDbg must not
        /// be null.
        /// </summary>
        private static string Send(CIO io, ref CmdDebug cDbg, string cmd)
        {
            cDbg.sent = cmd;
            try
            {
                cDbg.reply = io.SendCmd(cmd);
            }
            catch (Exception)
            {
                cDbg.reply = null;
            }
            return cDbg.reply;
        }
    }
}
