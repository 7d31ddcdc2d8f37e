/*
 * Tests helpers from MiniDtu_Pro.Tool: the hex-text round trip used for the mini_dtu.ob file,
 * DeepCopy of a nested DevEntity, the RingBufferRev receive queue and FormatConvert's spaced hex
 * parsing. Each test builds its own data, so nothing is shared between tests.
 */
using MiniDtu_Pro.Entity;
using MiniDtu_Pro.Entity.Queue;
using MiniDtu_Pro.Tool;
using System;
using Xunit;

namespace MiniDtu_Pro.Tests
{
    public class ToolTests
    {
        // Window_Closed writes mini_dtu.ob as ObjectToBytes -> ByteToHexStr; readLocalDevInfo reads
        // it back as SplitByLen(2) -> StrToHexByte per piece -> BytesToObject.
        private static object ReadOb(string conObj)
        {
            string[] strArr = Util.SplitByLen(conObj, 2);
            byte[] byteArr = new byte[strArr.Length];
            for (int i = 0; i < strArr.Length; i++)
            {
                // Each two-character piece parses to a one-byte array, so [0] takes its only byte;
                // "4A" gives 0x4A.
                byteArr[i] = Util.StrToHexByte(strArr[i])[0];
            }
            return Util.BytesToObject(byteArr);
        }

        [Fact]
        public void SaveSetSurvivesTheObFileRoundTrip()
        {
            // SaveSet keeps its flags and the server address as strings, so "True" and "False"
            // round-trip as text.
            SaveSet saveSet = new SaveSet { isFullUpdateOnSave = "True", resv_3 = "http://127.0.0.1:8080", resv_4 = "False" };
            byte[] bytes = Util.ObjectToBytes(saveSet);
            string hexset = Util.ByteToHexStr(bytes, bytes.Length);

            SaveSet back = (SaveSet)ReadOb(hexset);

            Assert.Equal("True", back.isFullUpdateOnSave);
            Assert.Equal("http://127.0.0.1:8080", back.resv_3);
            Assert.Equal("False", back.resv_4);
        }

        [Fact]
        public void EmptyObFileThrowsInsteadOfGivingNull()
        {
            Assert.Empty(Util.SplitByLen("", 2));
            // An empty string splits into no pieces, so BytesToObject receives a zero-length
            // array; reading an empty file therefore raises an exception rather than returning
            // null.
            Assert.ThrowsAny<Exception>(() => ReadOb(""));
        }

        [Fact]
        public void DeepCopyOfDevEntityIsUntouchedByLaterEdits()
        {
            DevEntity devEntity = new DevEntity();
            // Index 4 is the last of the five channels and MQTTSUBTP_arr[3] is an array inside it,
            // so the later edits show that nested objects were copied, not shared.
            devEntity.channelEntityArr[4].tcpEntity.port = "5000";
            devEntity.channelEntityArr[4].mqttEntity.MQTTSUBTP_arr[3].theme = "t4";

            DevEntity record = Util.DeepCopy(devEntity);
            devEntity.channelEntityArr[4].tcpEntity.port = "6000";
            devEntity.channelEntityArr[4].mqttEntity.MQTTSUBTP_arr[3].theme = "changed";

            Assert.Equal(5, record.channelEntityArr.Length);
            Assert.Equal("5000", record.channelEntityArr[4].tcpEntity.port);
            Assert.Equal("t4", record.channelEntityArr[4].mqttEntity.MQTTSUBTP_arr[3].theme);
            Assert.Equal("", record.rstim);
        }

        [Fact]
        public void ReceiveBufferKeepsOrderWrapsAndClears()
        {
            // With capacity 3, enqueuing 1, 2, 3, 4 drops the oldest byte: the queue holds 2, 3,
            // 4, so Count is 3 and the first Dequeue gives 2. Then 5 fits into the freed slot, the
            // next three Dequeues give 3, 4, 5, and the empty queue throws.
            RingBufferRev buffer = new RingBufferRev(3);
            foreach (byte b in new byte[] { 1, 2, 3, 4 }) buffer.Enqueue(b);

            Assert.Equal(3, buffer.Count);
            Assert.Equal(2, buffer.Dequeue());
            buffer.Enqueue(5);
            Assert.Equal(3, buffer.Dequeue());
            Assert.Equal(4, buffer.Dequeue());
            Assert.Equal(5, buffer.Dequeue());
            Assert.Throws<InvalidOperationException>(() => buffer.Dequeue());

            // Clear has to reset Count even when a byte is waiting.
            buffer.Enqueue(6);
            buffer.Clear();
            Assert.Equal(0, buffer.Count);
        }

        [Fact]
        public void HexConversionAcceptsSpacesAndRejectsBadInput()
        {
            // Spaces between pairs are skipped; ByteToHexStrTrim writes the bytes back as
            // uppercase pairs with single spaces and nothing trailing.
            byte[] bytes = FormatConvert.StrToHexByte("68 4A 52 00 00 45 2E");

            Assert.Equal(new byte[] { 0x68, 0x4A, 0x52, 0x00, 0x00, 0x45, 0x2E }, bytes);
            Assert.Equal("68 4A 52 00 00 45 2E", FormatConvert.ByteToHexStrTrim(bytes, bytes.Length));
            // G is not a hex digit, and "4A5" leaves an odd digit with no pair; both are rejected
            // rather than partly parsed.
            Assert.ThrowsAny<FormatException>(() => FormatConvert.StrToHexByte("4G"));
            Assert.ThrowsAny<FormatException>(() => FormatConvert.StrToHexByte("4A5"));
        }
    }
}
