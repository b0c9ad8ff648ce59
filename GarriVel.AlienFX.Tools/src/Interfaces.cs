/*
 * Contracts and event signatures for the tools layer. CommunicationService is the central device
 * contract: it extends VisualizationDataProvider and IDisposable, exposes the devices keyed by
 * string plus a chassis device, and reports success as a bool from connects, resets, EEPROM and
 * RAM writes and dimming. CommunicationServiceFirmwareExtended adds firmware version reading,
 * chassis status and a latest-firmware lookup. The other interfaces are small single-purpose
 * services for launching programs, finding themes, copying actions, converting and comparing
 * colours, formatting firmware versions and syncing lighting transitions.
 */
using System;
using GarriVel.AlienFX.ModelResources.Domain;
using System.Collections.Generic;
using System.Windows.Media;
using GarriVel.MasterIOBoard.Communication;
using GarriVel.AlienFX.Communication;
namespace GarriVel.AlienFX.Tools
{
    public delegate void CurrentVisualizationChangedEventHandler(Visualization currentVisualization);
    public delegate void VisualizationDeletedEventHandler(Visualization deletedVisualization);
    public delegate void VisualizationAddedEventHandler(Visualization newVisualization);

    public delegate void PreviewDoneEventHandler();

    public delegate void SyncChangedEventHandler(bool sync);

    public delegate void EventVisualizationHandler(VisEventType eventType);

    public interface PathController
    {
        string ThemesPath { get; }
    }

    public interface CommunicationService: IDisposable, VisualizationDataProvider
    {
        bool ConnectIfNeeded();
        bool Reset(ResetModifiers modifier);
        /// <summary>
        /// The visualization type is passed as a raw byte, not as VisualizationType; the bool
        /// reports whether the write succeeded.
        /// </summary>
        bool WriteVisualizationToEEPROM(string productID, byte visualizationType, VisualizationData visualizationData);
        bool ClearVisualizationInEEPROM(string productID, byte visualizationType);
        bool SetVisualization(string productID, VisualizationData visualizationData);
        bool WriteModel(string name);
        bool WriteFirmware(bool verify);
        /// <summary>
        /// Both overloads build VisualizationData from raw byte[] packets plus timing values; the
        /// second also takes a LightingTransitionAnimation.
        /// </summary>
        VisualizationData NewVisualizationData(ResetModifiers resetModifiers, int tempo, double shortActionDuration, bool overridePowerState, List<byte[]> packets);
        VisualizationData NewVisualizationData(LightingTransitionAnimation lightingTransitionAnimation, ResetModifiers resetModifiers, int tempo, double shortActionDuration, bool overridePowerState, List<byte[]> packets);
        bool LigthsAreEqualTo(string productID, List<uint> colors);
        bool CanReadLigthsColors(string productID);
        Dictionary<string, AlienFXCapableDevice> AllDevices { get; }
        AlienFXCapableDevice ChassisDevice { get; }
        void EnteringIntoS3();
        void ResumingFromS3();
        bool SetDimligth(bool dimligthsonbattery, DimLigthsMode mode, int Brightness);
    }

    public interface CommunicationServiceFirmwareExtended : CommunicationService, IDisposable
    {
        /// <summary>
        /// Success comes back as the bool, and the version text through the out parameter.
        /// </summary>
        bool ReadFirmwareVersion(out string firmwareVersion);
        DeviceStatus ChassisStatus { get; }
        string GetLatestFirmwareFile();
    }

    public interface TesterOperations
    {
        void RunTester();
        bool IsTesterRunning();
    }

    public interface ProgramsOperations
    {
        /// <summary>
        /// These properties are write-only, so the program to check or launch is set here and not
        /// passed to the methods below.
        /// </summary>
        string ProgramNameInTaskManager { set; }
        string FullPathProgramName { set; }
        string Arguments { set; }

        bool IsProgramRunning();
        void RunProgram();
        void RunProgramAndWait();
    }

    public interface LightingTransitionSynchronizer
    {
        LightingTransitionAnimation LightingTransitionAction { get; }
        /// <summary>
        /// Write-only, while LightingTransitionAction is read-only.
        /// </summary>
        VisualizationType CurrentVisualizationType { set; }
    }

    public interface LedColorComparer
    {
        bool ChassisLigthsAreEqualTo(VisualizationItem visualization);
    }

    public interface ClipboardHelper
    {
        bool CopyAction(Action action);
        /// <summary>
        /// Takes the same tempo and short action duration pair that NewVisualizationData uses.
        /// </summary>
        Action GetAction(int tempo, double shortActionDuration);
    }

    /// <summary>
    /// Internal, so only this assembly can use it; Color is the WPF media colour.
    /// </summary>
    internal interface StringColorToRealColorConverter
    {
        Color Convert(string color, DeviceModels model);
    }

    public interface FirmwareVersionFormatter
    {
        /// <summary>
        /// Turns an integer firmware version into display text.
        /// </summary>
        string ToString(int version);
    }

    public interface ThemesRepository
    {
        /// <summary>
        /// Themes maps strings to strings; Exist checks one full theme name.
        /// </summary>
        Dictionary<string, string> Themes { get; }
        bool Exist(string themeFullName);
    }

    public interface ThemesFinder
    {
        string ThemesPath { get; }
        /// <summary>
        /// Returns a string-to-string map of themes, next to the ThemesPath property.
        /// </summary>
        Dictionary<string, string> GetExistingThemes();         

    }

}
