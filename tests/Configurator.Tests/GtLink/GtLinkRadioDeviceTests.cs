/*
 * Blanks all 32 radio-device slots of a fresh configuration proxy, binds a few devices straight
 * into the Equipment fields, then builds one row view model per slot to check what the rows report
 * and write back. The steps always run in the same order: AllUnused, then Bind, then Rows. Rows
 * builds the rows first and takes the proxy's wireless clone afterwards, as the radio-devices page
 * does. Each assertion reads either a row property or a raw Equipment field, so a choice the row
 * refuses shows up as an unchanged field.
 */
using System.Collections.Generic;
using System.Linq;
using Languages;
using NorbeRex.GtLink.Model;
using NorbeRex.GtLink.ViewModel;
using Xunit;

namespace Configurator.Tests.GtLink
{
    /// <summary>
    /// Rules of the GT-Link radio devices (32 sensors, key fobs and repeaters): device ID checks, repeater chains,
    /// and which device types take a repeater or a tamper.
    /// </summary>
    public class GtLinkRadioDeviceTests
    {
        /// <summary>Every slot as the page leaves an unused one (erased flash).</summary>
        internal static void AllUnused(GtLinkConfigurationProxy proxy)
        {
            // Every slot index is visited, so each slot's device fields are overwritten whatever
            // the proxy started with.
            for (var i = 0; i < 32; i++)
            {
                // Every field gets all ones, the way erased flash reads: 0xFFFF for ext, 0xFF for
                // the byte fields and 0xFFFFFFFF for the ID.
                proxy.Configuration.Equipment[i].EquipmentDescr.ext = 0xFFFF;
                proxy.Configuration.Equipment[i].EquipmentDescr.wireless_sensor_type = 0xFF;
                proxy.Configuration.Equipment[i].EquipmentDescr.equipment_io = 0xFF;
                proxy.Configuration.Equipment[i].w_id = 0xFFFFFFFF;
                proxy.Configuration.Equipment[i].retranslator_id = 0xFF;
                proxy.Configuration.Equipment[i].out1_number = 0xFF;
                proxy.Configuration.Equipment[i].out2_number = 0xFF;
            }
        }

        /// <summary>A device bound to slot <paramref name="n"/>: type (wireless_sensor_type &lt;&lt; 8 | equipment_io) and ID.</summary>
        internal static void Bind(GtLinkConfigurationProxy proxy, int n, ushort type, uint id)
        {
            // A bound slot has ext set to 0 instead of the erased 0xFFFF.
            proxy.Configuration.Equipment[n].EquipmentDescr.ext = 0;
            // The type word is split into two bytes. For example, 0x0302 gives
            // wireless_sensor_type 0x03 from the high byte, and the cast on the next line gives
            // equipment_io 0x02 from the low byte.
            proxy.Configuration.Equipment[n].EquipmentDescr.wireless_sensor_type = (byte)(type >> 8);
            proxy.Configuration.Equipment[n].EquipmentDescr.equipment_io = (byte)type;
            proxy.Configuration.Equipment[n].w_id = id;
            // A bound device starts with no repeater (0xFF). Tests that need a repeater set
            // retranslator_id after calling Bind.
            proxy.Configuration.Equipment[n].retranslator_id = 0xFF;
        }

        /// <summary>The page's rows, then its clone of the original, in the order the radio-devices page makes them.</summary>
        internal static List<EquipmentViewModel> Rows(GtLinkConfigurationProxy proxy)
        {
            // All 32 rows share this one VariablesGglobal instance.
            var varG = new VariablesGglobal();
            // Row n wraps slot n. The third constructor argument is passed as null.
            var rows = Enumerable.Range(0, 32).Select(n => new EquipmentViewModel(varG, proxy, null, n)).ToList();
            // The clone is taken only after the rows exist. Building the rows can already change
            // slots: the key fob test finds its retranslator_id back at 0xFF after Rows.
            proxy.CloneWireless();
            return rows;
        }

        /// <summary>
        /// Slots 0 and 1 are given the same ID 0xA1 with different types. Type high byte 0x08 in
        /// slot 2 is not accepted, while 0x06 in slot 3 is.
        /// </summary>
        [Fact]
        public void DeviceId_IsRefused_WhenAnotherSlotHasIt_OrItsTypeIsNotAGtDevice()
        {
            var proxy = new GtLinkConfigurationProxy();
            AllUnused(proxy);
            Bind(proxy, 0, 0x0302, 0xA1);
            Bind(proxy, 1, 0x0202, 0xA1);                                  // same ID as slot 1
            Bind(proxy, 2, 0x0802, 0xB2);                                  // tilt: not a GT-Link device
            Bind(proxy, 3, 0x0607, 0xC3);
            var rows = Rows(proxy);

            // Indexing a row by property name returns that property's validation message, or null
            // when there is none. Only the second holder of the duplicate ID is flagged here.
            Assert.Equal(Language.DevIdExists, rows[1]["ExtendedId"]);
            Assert.Equal(Language.WirelessDeviceTypeNotRecognized, rows[2]["ExtendedId"]);
            Assert.Null(rows[3]["ExtendedId"]);
            // An unused slot raises no error and shows an empty ExtendedId.
            Assert.Null(rows[4]["ExtendedId"]);                            // unused slot
            Assert.Equal(string.Empty, rows[4].ExtendedId);
        }

        /// <summary>
        /// Slots 0 and 1 are repeaters (type high byte 0x01) and slot 2 is a GT PIR (0x03).
        /// </summary>
        [Fact]
        public void Repeater_IsChosenAmongOtherRepeaters_OnlyAfterTheListIsOpened_AndALoopIsRefused()
        {
            var proxy = new GtLinkConfigurationProxy();
            AllUnused(proxy);
            Bind(proxy, 0, 0x0102, 0x10);
            Bind(proxy, 1, 0x0102, 0x11);
            Bind(proxy, 2, 0x0302, 0x12);
            var rows = Rows(proxy);

            // Repeater labels are 1-based slot numbers. Slot 2 can choose either repeater, but a
            // repeater's own list leaves itself out, so slot 0 only offers "2".
            Assert.Equal(new[] { Language.NotUse, "1", "2" }, rows[2].RepeaterList);
            Assert.Equal(new[] { Language.NotUse, "2" }, rows[0].RepeaterList);

            rows[2].Repeater = "1";                                        // list not opened: no change
            Assert.Equal(0xFF, proxy.Configuration.Equipment[2].retranslator_id);

            // Executing MouseLeftButtonUpCommand opens the list, and only after that does setting
            // Repeater reach the configuration.
            rows[0].MouseLeftButtonUpCommand.Execute(null);
            rows[0].Repeater = "2";                                        // 1 -> 2
            rows[1].MouseLeftButtonUpCommand.Execute(null);
            rows[1].Repeater = "1";                                        // 2 -> 1 would loop
            rows[2].MouseLeftButtonUpCommand.Execute(null);
            rows[2].Repeater = "1";                                        // 3 -> 1 -> 2

            // retranslator_id stores the repeater's zero-based slot: label "2" becomes 1 and label
            // "1" becomes 0. The refused loop leaves slot 1 at 0xFF and resets its Repeater
            // display to NotUse.
            Assert.Equal(1, proxy.Configuration.Equipment[0].retranslator_id);
            Assert.Equal(0xFF, proxy.Configuration.Equipment[1].retranslator_id);
            Assert.Equal(0, proxy.Configuration.Equipment[2].retranslator_id);
            Assert.Equal(Language.NotUse, rows[1].Repeater);
        }

        [Fact]
        public void KeyFobsTakeNoRepeaterNorTamper_AndARepeaterServingOthersTakesNone()
        {
            var proxy = new GtLinkConfigurationProxy();
            AllUnused(proxy);
            Bind(proxy, 0, 0x0402, 0x20);                                  // GT KeyControl
            // A repeater is written into the key fob's slot to show that building the rows clears
            // it.
            proxy.Configuration.Equipment[0].retranslator_id = 1;
            Bind(proxy, 1, 0x0102, 0x21);                                  // GT RPT
            Bind(proxy, 2, 0x0302, 0x22);                                  // GT PIR, through the repeater
            proxy.Configuration.Equipment[2].retranslator_id = 1;
            var rows = Rows(proxy);

            // Building the rows reset the key fob's repeater to 0xFF and disabled its repeater
            // choice and tamper box. Slot 1's repeater choice is also disabled because slot 2 goes
            // through it.
            Assert.False(rows[0].IsRepeaterEnabled);
            Assert.Equal(0xFF, proxy.Configuration.Equipment[0].retranslator_id);
            Assert.False(rows[0].IsEnableCheckBoxTamper);
            Assert.Equal("Visible", rows[0].TextVisiblKeyControl);
            Assert.False(rows[1].IsRepeaterEnabled);
            Assert.True(rows[2].IsRepeaterEnabled);
            Assert.True(rows[2].IsEnableCheckBoxTamper);
        }

        [Fact]
        public void AZeroSlotOfTheDefaultConfiguration_ReadsAsUnused()
        {
            // AllUnused is not called here, so the slots keep the proxy's default values.
            var proxy = new GtLinkConfigurationProxy();
            var rows = Rows(proxy);

            // After the rows are built, the default slot reads as unused and its type bytes are
            // rewritten to 0xFF, so it matches an erased slot. Its outputs combo box is disabled.
            Assert.Equal(Language.WirelesZones_Unused, rows[5].GetDeviceType(5));
            Assert.Equal(0xFF, proxy.Configuration.Equipment[5].EquipmentDescr.wireless_sensor_type);
            Assert.Equal(0xFF, proxy.Configuration.Equipment[5].EquipmentDescr.equipment_io);
            Assert.False(rows[5].IsEnableComboBoxOuts);
        }
    }
}
