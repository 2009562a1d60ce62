/*
 * Checks the two Modbus I/O board classes against BoardStandIn, whose registers hold the inputs
 * first and the outputs right after them. After Connect, ReadAll fills the Inputs and Outputs
 * caches from the board, while WriteOne and ToggleOne write a single output register. Errors from
 * the board must come back to the caller as exceptions.
 */
using System;
using System.IO;
using Sydano.Hardware.IOBoard.NetStandard;
using Xunit;

namespace Sydano.Tests
{
    public class IOBoardTests
    {
        [Fact]
        public void DigitalIOBoardReadsInputsThenOutputsAndWritesOutputs()
        {
            using (var standIn = new BoardStandIn())
            using (var board = new DigitalIOBoard(standIn.Port, 4, 3))
            {
                board.Connect();
                standIn.Set(2, 1);
                // With 4 inputs at registers 0 to 3, register 2 is input 2 and register 5 is
                // output 1 (4 + 1), which is why the next reads give Inputs[2] = 1 and Outputs[1]
                // = 7.
                standIn.Set(5, 7);
                board.ReadAll();
                Assert.Equal(new ushort[] { 0, 0, 1, 0 }, new[] { board.Inputs[0], board.Inputs[1], board.Inputs[2], board.Inputs[3] });
                Assert.Equal(new ushort[] { 0, 7, 0 }, board.Outputs);

                board.WriteOne(2, true);
                // Output 2 is register 4 + 2 = 6.
                Assert.True(standIn.Printed("written: register 6 = 1"));
                // Output 1 holds 7. Any non-zero value counts as on, so toggling it writes 0 and
                // the read gives 0, 0, 1.
                board.ToggleOne(1);
                board.ReadAll();
                Assert.Equal(new ushort[] { 0, 0, 1 }, board.Outputs);
            }
        }

        [Fact]
        public void OlderIOBoardReadsWritesAndToggles()
        {
            using (var standIn = new BoardStandIn())
            using (var board = new IOBoard(standIn.Port, 2, 2))
            {
                board.Connect();
                standIn.Set(1, 1);
                // With 2 inputs, output 1 is register 3, while Set(1, 1) sets input 1.
                board.WriteOne(1, true);
                board.ReadAll();
                Assert.Equal(1, board.Inputs[1]);
                Assert.Equal(new ushort[] { 0, 1 }, board.Outputs);
                board.ToggleOne(1);
                board.ReadAll();
                Assert.Equal(new ushort[] { 0, 0 }, board.Outputs);

                // Without a ReadAll between them, each toggle starts from the last value written.
                board.WriteOne(0, true);
                board.ToggleOne(0);
                board.ToggleOne(1);
                board.ToggleOne(1);
                board.ReadAll();
                // Output 0 goes on and then off, and output 1 goes 0 to 1 and back to 0, so both
                // end at 0.
                Assert.Equal(new ushort[] { 0, 0 }, board.Outputs);
            }
        }

        [Fact]
        public void BoardErrorsAreThrownAndLeaveTheCacheAlone()
        {
            using (var standIn = new BoardStandIn())
            using (var board = new DigitalIOBoard(standIn.Port, 40, 40))
            {
                board.Connect();
                // Output indexes run from 0 to 39, so 40 is rejected before anything is sent.
                Assert.Throws<ArgumentOutOfRangeException>(() => board.WriteOne(40, true));
                // 80 registers are more than the board has: its exception reply is retried, then thrown.
                Assert.Throws<IOException>(() => board.ReadAll());
                // Output 39 is register 79, which the board lacks. The failed write must leave the
                // cached Outputs[39] at 0.
                Assert.Throws<IOException>(() => board.WriteOne(39, true));
                Assert.Equal(0, board.Outputs[39]);
            }
        }
    }
}
