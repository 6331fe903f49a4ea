/*
 * Declares plain data holders for register logs, send settings and a reply address, and a helper
 * that lets code on the UI thread flush pending dispatcher work while it busy-waits.
 */
using System;
using System.Windows.Threading;

namespace Prod_SyteTro
{
    //寄存器记录(写/读日志)
    public struct S_PreReg
    {
        public UInt16 byRegisterNum;
        public UInt16[] adwRegAdd;
        public UInt16[] adwRegVal;
    }

    //发送设置: 十六进制发送、源数据、待发送字串、烧录文件缓存
    public struct SendSetStr
    {
        public bool SendSetMode;
        public bool SendSrcSt;
        public string SendSetData;
        public byte[] bySendBuffer;
    }

    public struct EBIKE_DATA17
    {
        public ushort wDataAddr;
    }

    public static class DispatcherHelper
    {
        //处理消息队列中的所有消息
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
            // PushFrame runs a nested loop until the Background-priority callback clears Continue,
            // so everything queued at a higher priority is processed first.
            Dispatcher.PushFrame(frame);
        }
    }
}
