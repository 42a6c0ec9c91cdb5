// Stand-in for the Unity engine: Input and the phone's sensors, as device state that the host or a test sets.
using System;
using System.Globalization;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }
    public enum KeyCode { None = 0, F2 = 283 }

    public sealed class Gyroscope
    {
        internal Gyroscope() { }
        public Vector3 rotationRate { get; internal set; }
        public bool enabled { get; set; }
        public float updateInterval { get; set; }
    }

    public enum LocationServiceStatus { Stopped = 0, Initializing = 1, Running = 2, Failed = 3 }

    public struct LocationInfo
    {
        internal float m_Latitude, m_Longitude;
        public float latitude => m_Latitude;
        public float longitude => m_Longitude;
    }

    /// <summary>Start makes it Running at once with the location the host set (Failed when the user turned it off).</summary>
    public sealed class LocationService
    {
        /// <summary>The position comes from the setting GAME_LOCATION=LATITUDE,LONGITUDE (none: 0,0).</summary>
        internal LocationService()
        {
            var p = Environment.GetEnvironmentVariable("GAME_LOCATION")?.Split(',');
            if (p?.Length == 2)
                m_Data = new LocationInfo { m_Latitude = float.Parse(p[0], CultureInfo.InvariantCulture), m_Longitude = float.Parse(p[1], CultureInfo.InvariantCulture) };
        }
        internal LocationInfo m_Data;
        public bool isEnabledByUser { get; internal set; } = true;
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData => m_Data;
        public void Start() => status = isEnabledByUser ? LocationServiceStatus.Running : LocationServiceStatus.Failed;
        public void Stop() => status = LocationServiceStatus.Stopped;
    }

    /// <summary>No touches and no keys here (the host clicks through the event handlers); the sensors read
    /// what SetAcceleration/SetGyroRotationRate/SetLocation put in.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => false;
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
        public static Vector3 acceleration { get; private set; } = new Vector3(0, 0, -1);
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static LocationService location { get; } = new LocationService();

        // The stand-in's device state (not in Unity): for the host and tests.
        public static void SetAcceleration(Vector3 value) => acceleration = value;
        public static void SetGyroRotationRate(Vector3 value) => gyro.rotationRate = value;
        public static void SetLocation(float latitude, float longitude, bool enabledByUser = true)
        {
            location.m_Data = new LocationInfo { m_Latitude = latitude, m_Longitude = longitude };
            location.isEnabledByUser = enabledByUser;
        }
    }
}
