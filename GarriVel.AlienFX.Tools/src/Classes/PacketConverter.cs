/*
 * Turns lighting packets and single actions into 12-byte reports, one per action. A loop report
 * can follow each packet's actions, and one final report can turn off every LED that no action
 * used. Both ConvertToByteArray overloads share the same layout: command byte, action type, a zone
 * byte with a duration flag, a 3-byte LED mask, then two RGB colors scaled by their alpha.
 */
using GarriVel.Tools;
using System;
using System.Collections.Generic;

namespace GarriVel.AlienFX.Tools.Classes
{
    public class PacketConverter
    {
        private const int REPORT_LENGTH = 12;
        private const byte CommandData = 0;
        private const int ShortActionDurationID = 1;
        /// <summary>
        /// Bit 7 of the zone byte, set only when the action's duration equals
        /// ShortActionDurationID; for example, zone 3 with a short duration gives 0x83.
        /// </summary>
        private const int DurationBit = 128;

        public List<byte[]> ConvertToByteArray(Packets packets, bool turnOffUnusedLeds, int excludedLED)
        {
            var result = new List<byte[]>();
            // Seeded with excludedLED so those LEDs count as used and are left out of the turn-off
            // report.
            var ledsUsed = (uint) excludedLED;
            byte usedZoneID = 0;

            foreach (PacketData packetData in packets)
            {
                // Called before the action loop, so a packet's LEDs count as used even when it has
                // no actions.
                var leds = fillLedsBytes(packetData, ref ledsUsed);
                foreach (ThemeDataset.ActionsRow action in packetData.Actions)
                {
                    var report = new byte[REPORT_LENGTH];
                    report[0] = CommandData;
                    report[1] = (byte) action.ActionTypeID;
                    report[2] = prepareZoneIDDurationByte(packetData.ZoneID, action.Duration);
                    report[3] = leds[0];
                    report[4] = leds[1];
                    report[5] = leds[2];
                    fillColorsBytes(report, action.Color1, action.Color2);
                    // Tracks the highest zone ID that produced a report; the turn-off report uses
                    // the next ID.
                    usedZoneID = (byte) Math.Max(packetData.ZoneID, usedZoneID);
                    result.Add(report);
                }
                if (packetData.Loop)
                {
                    result.Add(createLoopCommand());
                }
            }

            if (turnOffUnusedLeds)
            {
                // XOR with 0xFFFFF (20 bits) inverts the mask; for example, used LEDs 0 and 1
                // (0x3) become 0xFFFFC, meaning every other LED.
                ledsUsed ^= 1048575;
                usedZoneID += 1;
                var turnOffReport = ConvertToByteArray(ActionEnum.HoldAndTurnOff, usedZoneID, 0, ledsUsed, "#FF000000",
                                             "#FF000000", true);
                result.AddRange(turnOffReport);
            }

            return result;
        }

        public List<byte[]> ConvertToByteArray(ActionEnum actionType, byte zoneID, int duration, uint leds,
                                               string color1, string color2, bool loop)
        {
            var result = new List<byte[]>();
            var ledsGroup = fillLedsBytes(leds);
            
            var report = new byte[REPORT_LENGTH];
            report[0] = CommandData;
            report[1] = (byte) actionType;
            report[2] = prepareZoneIDDurationByte(zoneID, duration);
            report[3] = ledsGroup[0];
            report[4] = ledsGroup[1];
            report[5] = ledsGroup[2];
            fillColorsBytes(report, color1, color2);
            result.Add(report);

            if(loop)
            {
                result.Add(createLoopCommand());
            }

            return result;
        }

		private byte prepareZoneIDDurationByte(int zoneId, int duration)
		{
			return (byte)(zoneId | (duration == ShortActionDurationID ? DurationBit : 0));
		}

		/// <summary>
		/// Sets bit LedID for each LED, so LEDs 0 and 17 give 0x20001, and ORs the result into the
		/// caller's running used mask.
		/// </summary>
		private byte[] fillLedsBytes(PacketData ledsGroup, ref uint ledsUsed)
        {
            uint leds = 0;
            foreach (Led led in ledsGroup.Leds)
            {
                leds |= (uint)(1 << led.LedID);
            }
            ledsUsed |= leds;
            return fillLedsBytes(leds);
        }

        /// <summary>
        /// Splits a 20-bit mask into bytes from high to low, keeping only the low 4 bits of the top
        /// byte; 0x20001 becomes 0x02, 0x00, 0x01.
        /// </summary>
        private byte[] fillLedsBytes(uint leds)
        {
            return new[]
                   {
                       (byte) ((leds & 0x0F0000) >> 16),
                       (byte) ((leds & 0x00FF00) >> 8),
                       (byte) (leds & 0x0000FF)
                   };
        }

        private void fillColorsBytes(byte[] command, string color1, string color2)
        {
            byte a;

            Utils.GetColorComponents(color1, out a, out command[6], out command[7], out command[8]);
            // Colors with partial alpha are premultiplied and truncated: alpha 128 with red 200
            // gives 200 * 128 / 255 = 100.39, stored as 100. Fully opaque colors are left
            // unchanged.
            if (a != 0xFF)
            {
                command[6] = (byte)(command[6]*((decimal)a/byte.MaxValue));
                command[7] = (byte)(command[7]*((decimal)a/byte.MaxValue));
                command[8] = (byte)(command[8]*((decimal)a/byte.MaxValue));
            }

            Utils.GetColorComponents(color2, out a, out command[9], out command[10], out command[11]);
            if (a != 0xFF)
            {
                command[9] = (byte)(command[9]*((decimal)a/byte.MaxValue));
                command[10] = (byte)(command[10]*((decimal)a/byte.MaxValue));
                command[11] = (byte)(command[11]*((decimal)a/byte.MaxValue));
            }
        }

        private byte[] createLoopCommand()
        {
            var commandData = new byte[REPORT_LENGTH];

            commandData[0] = CommandData;
            // A loop report is the command byte followed by 4, with zeros everywhere else.
            commandData[1] = 4;

            return commandData;
        }
        #region Public methods
        /// <summary>
        /// Unlike the other reports, this one starts with 0x2 instead of CommandData and carries
        /// the transition value in byte 2.
        /// </summary>
        public byte[] CreateLightingTransitionAnimationCommand(byte lightingTransition)
        {
            var commandData = new byte[REPORT_LENGTH];
            commandData[0] = 0x2;
            commandData[1] = 0x1d;
            commandData[2] = lightingTransition;
            return commandData;
        }
        #endregion
    }
}
