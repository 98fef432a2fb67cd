// Stand-in for the balance platform's SDK, not its code: a device stand-in written from what this
// project calls. The platform is 400 x 400 mm with 100 mm between the sensor centres; the centre of
// pressure is played back from the file named by STATICVR_RECORDING ("x y" in 0..1 a line, one
// sample a frame, looping), or stays at the centre without one.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SolviraDevelopment.PlatformPackage.StaticVR
{
    public static class StaticVR_ModelInfo
    {
        // Millimetres.
        public static Vector2 Size => new Vector2(400f, 400f);
        public static Vector2 GapBetweenCenters => new Vector2(100f, 0f);
    }

    public static class StaticVR_Manager
    {
        public static StaticVR_Input Input { get; } = new StaticVR_Input();
    }

    public class StaticVR_Input
    {
        private string _path;
        private Vector2[] _samples = new Vector2[0];

        // Unit coordinates, the centre at 0.5 0.5; smoothed, the mean of the last five samples.
        public Vector2 GetGlobalCenterOfPressure(bool smooth)
        {
            string path = Environment.GetEnvironmentVariable("STATICVR_RECORDING");
            if (string.IsNullOrEmpty(path))
                return new Vector2(0.5f, 0.5f);
            if (path != _path)
            {
                _samples = File.ReadAllLines(path).Where(line => line.Trim().Length > 0).Select(line =>
                {
                    float[] xy = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                    return new Vector2(xy[0], xy[1]);
                }).ToArray();
                _path = path;
            }
            int count = smooth ? 5 : 1;
            Vector2 sum = Vector2.zero;
            for (int i = 0; i < count; i++)
                sum += _samples[((Time.frameCount - i) % _samples.Length + _samples.Length) % _samples.Length];
            return sum / count;
        }
    }
}
