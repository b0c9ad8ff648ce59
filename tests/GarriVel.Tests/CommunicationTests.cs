/*
 * Drives ConnectionController through a LightsAPI driver that records each call, so every test can
 * assert both the controller's answer and exactly which driver calls it made, in order. Public
 * fields on the driver choose its behaviour: open stays disconnected until forced, firmware
 * writing is reported as busy, or open, reset and S3 throw. The last test checks
 * PackageTranslator's packing of a 12-byte command into 9 bytes on its own.
 */
using System;
using System.Collections.Generic;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.MasterIOBoard.Communication.Core;
using Xunit;

public class CommunicationTests {
    /// <summary>A driver that opens only when forced, and records the calls it gets.</summary>
    class Driver : LightsAPI, IDisposable {
        /// <summary>
        /// Throws affects only OpenDevice, SendResetCommand and EnteringIntoS3; ForceConnection,
        /// ResumingFromS3 and Dispose still record and return, so the last test can see them reach
        /// the driver.
        /// </summary>
        public bool OpensOnlyWhenForced, WritingFirmware, Throws;
        public DeviceStatus ResetAnswer = DeviceStatus.NoError;
        public List<string> Calls = new List<string>();

        public DeviceStatus Status => DeviceStatus.NoError;
        public bool IsConnected { get; private set; }
        public bool IsWritingFirmware => WritingFirmware;
        /// <summary>
        /// The call is recorded before any throw, so a failing open still shows in Calls; with
        /// OpensOnlyWhenForced set, the open returns still disconnected.
        /// </summary>
        public void OpenDevice() { Calls.Add("open"); if (Throws) throw new InvalidOperationException(); IsConnected = !OpensOnlyWhenForced; }
        public void ForceConnection() { Calls.Add("force"); IsConnected = true; }
        public DeviceStatus SendResetCommand(ResetModifiers modifier) { Calls.Add("reset " + modifier); if (Throws) throw new InvalidOperationException(); return ResetAnswer; }
        public void EnteringIntoS3() { Calls.Add("S3"); if (Throws) throw new InvalidOperationException(); }
        public void ResumingFromS3() { Calls.Add("resume"); }
        /// <summary>
        /// Sets connected true and on false whatever the caller passed, the opposite of the values
        /// the test starts from, so the result proves the call reached the driver.
        /// </summary>
        public void ReadPseudoDeviceStatus(ref bool connected, ref bool on) { connected = true; on = false; }
        public void Dispose() { Calls.Add("dispose"); }
    }

    [Fact]
    public void ConnectIfNeededForcesOnlyWhenTheOpenFails() {
        var driver = new Driver { OpensOnlyWhenForced = true };
        ConnectionController controller = new ObjectFactory().NewConnectionController(driver);
        // The open leaves the driver disconnected, so the controller forces the connection; the
        // second call finds IsConnected true and makes no driver call at all.
        Assert.True(controller.ConnectIfNeeded());
        Assert.Equal(new[] { "open", "force" }, driver.Calls);

        driver.Calls.Clear();
        Assert.True(controller.ConnectIfNeeded());
        Assert.Empty(driver.Calls);
    }

    [Fact]
    public void NothingIsSentWhileFirmwareIsWritten() {
        var driver = new Driver { WritingFirmware = true };
        ConnectionController controller = new ObjectFactory().NewConnectionController(driver);
        // While IsWritingFirmware is true, all three operations return false before any driver
        // call.
        Assert.False(controller.ConnectIfNeeded());
        Assert.False(controller.ForceConnection());
        Assert.False(controller.Reset(ResetModifiers.ResetState));
        Assert.Empty(driver.Calls);
    }

    [Fact]
    public void ResetSucceedsOnlyWithNoError() {
        var driver = new Driver();
        ConnectionController controller = new ObjectFactory().NewConnectionController(driver);
        // Reset is true only for a NoError answer; with Missing it is false, yet both resets reach
        // the driver.
        Assert.True(controller.Reset(ResetModifiers.ResetLedState));
        driver.ResetAnswer = DeviceStatus.Missing;
        Assert.False(controller.Reset(ResetModifiers.ResetState));
        Assert.Equal(new[] { "reset ResetLedState", "reset ResetState" }, driver.Calls);
    }

    [Fact]
    public void DriverExceptionsBecomeFalseAndSleepAndResumeReachTheDriver() {
        var driver = new Driver { Throws = true };
        ConnectionController controller = new ObjectFactory().NewConnectionController(driver);
        // A throwing open makes ConnectIfNeeded false, and Calls shows that no ForceConnection is
        // tried after it.
        Assert.False(controller.ConnectIfNeeded());
        Assert.False(controller.Reset(ResetModifiers.ResetState));
        // EnteringIntoS3 throws inside the driver, yet this call returns normally and the test
        // goes on.
        controller.EnteringIntoS3();
        controller.ResumingFromS3();
        bool connected = false, on = true;
        controller.ReadPseudoDeviceStatus(ref connected, ref on);
        ((IDisposable)controller).Dispose();
        Assert.True(connected);
        Assert.False(on);
        // The closing dispose entry shows that disposing the controller disposes the driver.
        Assert.Equal(new[] { "open", "reset ResetState", "S3", "resume", "dispose" }, driver.Calls);
    }

    [Fact]
    public void TwelveByteCommandsArePackedIntoNine() {
        // The first six bytes pass unchanged; the last six are packed in pairs by their high
        // nibbles, so 0xA1 and 0xB2 give 0xAB, 0xC3 and 0xD4 give 0xCD, and 0xE5 and 0xF6 give
        // 0xEF.
        byte[] command = { 1, 2, 3, 4, 5, 6, 0xA1, 0xB2, 0xC3, 0xD4, 0xE5, 0xF6 };
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 0xAB, 0xCD, 0xEF },
            PackageTranslator.FromExplicit12CommandsToOptimized9CommandsFormat(command));
    }
}
