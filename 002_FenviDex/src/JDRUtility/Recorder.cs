using System;
using System.Collections.Generic;
using System.IO;

namespace JDRUtility
{
    /// <summary>
    /// Plays back a battle recording fetched from the server (M2C_GetRecordData). The buffer is a
    /// run of frames: a float time in seconds, an int count, then count notifies, each an int
    /// message id (Proto.MessageHandleTypes) followed by the message's binary form. Play hands every
    /// frame whose time has come to OnHandleNotify, in order.
    /// </summary>
    public class Recorder
    {
        class Frame
        {
            public float time;
            public List<Proto.ISerializerable> notifies;
        }

        List<Frame> frames = new List<Frame>();
        int next;

        public Action<List<Proto.ISerializerable>> OnHandleNotify;

        /// <summary>
        /// Reads the frames out of data. With reset the frames read before are dropped and play
        /// starts again from the first frame; otherwise the new frames are added after them.
        /// </summary>
        public void ReadFromBuffer(List<byte> data, bool reset)
        {
            if (reset)
            {
                frames.Clear();
                next = 0;
            }
            using (var reader = new BinaryReader(new MemoryStream(data.ToArray())))
            {
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    var frame = new Frame { time = reader.ReadSingle(), notifies = new List<Proto.ISerializerable>() };
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        int id = reader.ReadInt32();
                        var type = Proto.MessageHandleTypes.GetTypeByIndex(id);
                        if (type == null)
                            throw new InvalidDataException("Unknown message id in record: " + id);
                        var msg = (Proto.ISerializerable)Activator.CreateInstance(type);
                        msg.ParseFormBinary(reader);
                        frame.notifies.Add(msg);
                    }
                    frames.Add(frame);
                }
            }
        }

        /// <summary>Sends on every frame recorded at or before now that has not been sent yet.</summary>
        public void Play(float now)
        {
            while (next < frames.Count && frames[next].time <= now)
            {
                var frame = frames[next++];
                if (OnHandleNotify != null)
                    OnHandleNotify(frame.notifies);
            }
        }
    }
}
