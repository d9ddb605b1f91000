// Stands in for UTJ FrameCapturer's fcAPI encoder settings and AudioEncoder.Type (src/UTJ/FrameCapturer/AudioEncoderConfigs.cs holds the rest).
using System;

namespace UTJ.FrameCapturer
{
    public static class fcAPI
    {
        [Serializable]
        public struct fcWaveConfig
        {
            /// <summary>
            /// Here the struct carries no settings, so default_value is empty; the library's sets
            /// sample rate and channel values.
            /// </summary>
            public static fcWaveConfig default_value
            {
                get
                {
                    return new fcWaveConfig();
                }
            }
        }

        [Serializable]
        public struct fcOggConfig
        {
            public static fcOggConfig default_value
            {
                get
                {
                    return new fcOggConfig();
                }
            }
        }

        [Serializable]
        public struct fcFlacConfig
        {
            public static fcFlacConfig default_value
            {
                get
                {
                    return new fcFlacConfig();
                }
            }
        }
    }

    public abstract class AudioEncoder
    {
        public enum Type
        {
            Wave,
            Ogg,
            Flac
        }
    }
}
