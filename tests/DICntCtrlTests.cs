/*
 * Exercises DICntCtrl against an in-process CDIModule on loopback, covering counts read into the
 * DICnt<n> labels, the Clr<n> buttons, offline mode, failure reporting through EventCenter, and
 * layout. xUnit builds a new class instance per test, so each test gets a fresh four-channel
 * module.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DIModule;
using LANNOTRA;
using Xunit;

public class DICntCtrlTests
{
    /// <summary>
    /// Port 0 lets the system pick a free port, read back through Port.
    /// </summary>
    private CDIModule module = new CDIModule(0, 4);

    private static string Count(DICntCtrl ctrl, int ch)
    {
        return ctrl.Controls["DICnt" + ch].Text;
    }

    // as a user clicks it: the panel shown in a window
    private static void ClickClear(DICntCtrl ctrl, int ch)
    {
        // PerformClick only acts on a button that can be selected, so the panel must sit in a
        // shown form.
        Form form = new Form();
        form.Controls.Add(ctrl);
        form.Show();
        ((Button)ctrl.Controls["Clr" + ch]).PerformClick();
    }

    [Fact]
    public void UpdateCntShowsEachCountAndErrorWhereTheModuleFails()
    {
        module.Pulse(1);
        module.Pulse(3);
        module.Pulse(3);
        // The panel asks for five channels of a four-channel module, so the module answers "ERR"
        // for channel 4 and its label shows Error.
        DICntCtrl ctrl = new DICntCtrl(new CIO("127.0.0.1", module.Port, 5), false, false);
        ctrl.UpdateCnt();
        Assert.Equal(new[] { "0", "1", "0", "2", "Error" }, new[] { Count(ctrl, 0), Count(ctrl, 1), Count(ctrl, 2), Count(ctrl, 3), Count(ctrl, 4) });

        // Binding to port 0 and stopping again yields a port with no listener, so every read fails
        // to connect.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        DICntCtrl unreachable = new DICntCtrl(new CIO("127.0.0.1", port, 2), false, false);
        unreachable.UpdateCnt();
        Assert.Equal("Error", Count(unreachable, 0));
        Assert.Equal("Error", Count(unreachable, 1));
    }

    [Fact]
    public void ClearClearsOnlyItsChannelOnTheModule()
    {
        module.Pulse(1);
        module.Pulse(2);
        DICntCtrl ctrl = new DICntCtrl(new CIO("127.0.0.1", module.Port, 4), false, false);
        ClickClear(ctrl, 2);
        Assert.Equal(new uint[] { 0, 1, 0, 0 }, module.counters);
        ctrl.UpdateCnt();
        Assert.Equal("0", Count(ctrl, 2));
    }

    [Fact]
    public void OfflinePanelReadsAndClearsNothing()
    {
        module.Pulse(0);
        // With the first flag true, no command reaches the module: the label stays "0" while the
        // module still holds 1.
        DICntCtrl ctrl = new DICntCtrl(new CIO("127.0.0.1", module.Port, 4), true, false);
        ClickClear(ctrl, 0);
        ctrl.UpdateCnt();
        Assert.Equal("0", Count(ctrl, 0));
        Assert.Equal(1u, module.counters[0]);
    }

    [Fact]
    public void PanelWithNoChannelsReportsInitDIFailure()
    {
        string title = null;
        Action<string, string> subscriber = (msg, t) => title = t;
        EventCenter.Report += subscriber;
        // The subscriber is removed because the static event outlives this test.
        new DICntCtrl(new CIO("127.0.0.1", module.Port, 0), false, false);
        EventCenter.Report -= subscriber;
        Assert.Equal("InitDI failed ", title);
    }

    [Fact]
    public void ChannelsAreLaidOutInOneRowOrInRowsOfEightWithoutOverlap()
    {
        DICntCtrl small = new DICntCtrl(new CIO("127.0.0.1", module.Port, 4), true, false);
        Control title = small.Controls["lbCnt"];
        for (int i = 0; i < 4; i++)
        {
            Assert.True(small.Controls["DICnt" + i].Left > title.Right);
            Assert.Equal(small.Controls["DICnt0"].Top, small.Controls["DICnt" + i].Top);
        }

        DICntCtrl big = new DICntCtrl(new CIO("127.0.0.1", module.Port, 16), true, false);
        for (int i = 0; i < 16; i++)
            Assert.Equal(big.Controls["Clr" + (i / 8 * 8)].Top, big.Controls["Clr" + i].Top);
        Assert.True(big.Controls["DICnt8"].Top > big.Controls["DICnt0"].Top);
        foreach (Control a in big.Controls)
            foreach (Control b in big.Controls)
                Assert.True(a == b || !a.Bounds.IntersectsWith(b.Bounds), a.Text + " overlaps " + b.Text);
        Assert.True(big.Height >= big.Controls["Clr15"].Bottom);
    }
}
