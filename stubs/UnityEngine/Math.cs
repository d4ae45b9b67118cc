// Stand-in for the Unity engine (not the engine itself): vector and colour math the game's scripts call.
//
// Written from the Unity 4 public API semantics. Only the members the game's scripts (and the
// stand-in engine types built on top of them, such as Transform) need are provided. Fields are
// public fields rather than properties, as in Unity, so scripts can write `ref v.x` or
// `v.y = 0.5f` on a local copy.

using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>Float helpers with Unity's semantics (Lerp clamps t, Round rounds half to even).</summary>
    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = (float)(Math.PI / 180.0);
        public const float Rad2Deg = (float)(180.0 / Math.PI);

        public static float Tan(float f) { return (float)Math.Tan(f); }

        /// <summary>1 for zero and positive values, -1 for negative ones (as Unity).</summary>
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

        public static float Abs(float f) { return Math.Abs(f); }

        public static float Min(float a, float b) { return a < b ? a : b; }
        public static float Max(float a, float b) { return a > b ? a : b; }

        /// <summary>Unity rounds through System.Math.Round, so halves go to the even neighbour.</summary>
        public static float Round(float f) { return (float)Math.Round(f); }

        public static float Clamp(float value, float min, float max)
        {
            if (value < min) value = min;
            else if (value > max) value = max;
            return value;
        }

        public static float Clamp01(float value)
        {
            if (value < 0f) return 0f;
            if (value > 1f) return 1f;
            return value;
        }

        /// <summary>Linear interpolation with t clamped to [0, 1].</summary>
        public static float Lerp(float from, float to, float t)
        {
            return from + (to - from) * Clamp01(t);
        }

        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            return SmoothDamp(current, target, ref currentVelocity, smoothTime, Infinity, Time.deltaTime);
        }

        /// <summary>
        /// Unity's critically damped spring (Game Programming Gems 4, 1.10): a rational
        /// approximation of exp(-omega*dt), with the change limited to maxSpeed*smoothTime and no
        /// overshoot past the target.
        /// </summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            smoothTime = Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float originalTarget = target;
            float maxChange = maxSpeed * smoothTime;
            change = Clamp(change, -maxChange, maxChange);
            target = current - change;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            // Do not overshoot: once the target is passed, stop exactly on it.
            if (originalTarget - current > 0f == output > originalTarget)
            {
                output = originalTarget;
                // Unity computes (output - originalTarget) / deltaTime here, which is 0 (or NaN
                // when deltaTime is 0).
                currentVelocity = 0f;
            }
            return output;
        }
        /// <summary>
        /// Fixed-point text for ToString, as Unity's Mono prints a float: 7 significant digits,
        /// then halves rounded away from zero (so 1.25 prints "1.3", where .NET would print "1.2").
        /// </summary>
        internal static string Fmt(float f, int decimals)
        {
            string format = "F" + decimals.ToString(CultureInfo.InvariantCulture);
            if (float.IsNaN(f) || float.IsInfinity(f) || Math.Abs(f) > 1e15f)
                return f.ToString(format, CultureInfo.InvariantCulture);
            decimal d = Math.Round((decimal)f, decimals, MidpointRounding.AwayFromZero);
            return d.ToString(format, CultureInfo.InvariantCulture);
        }
    }

    public struct Vector2
    {
        public const float kEpsilon = 1E-05f;

        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y; } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

        /// <summary>Approximate, like Unity: equal when closer than 1e-5.</summary>
        public static bool operator ==(Vector2 lhs, Vector2 rhs) { return (lhs - rhs).sqrMagnitude < kEpsilon * kEpsilon; }
        public static bool operator !=(Vector2 lhs, Vector2 rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            if (!(other is Vector2)) return false;
            Vector2 v = (Vector2)other;
            return x.Equals(v.x) && y.Equals(v.y);
        }

        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

        public override string ToString()
        {
            return "(" + Mathf.Fmt(x, 1) + ", " + Mathf.Fmt(y, 1) + ")";
        }
    }

    public struct Vector3
    {
        public const float kEpsilon = 1E-05f;

        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>0 is x, 1 is y, 2 is z.</summary>
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
                }
            }
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        /// <summary>Unit-length copy; zero when the vector is shorter than 1e-5.</summary>
        public Vector3 normalized { get { return Normalize(this); } }

        public static Vector3 Normalize(Vector3 value)
        {
            float mag = value.magnitude;
            if (mag > kEpsilon) return value / mag;
            return zero;
        }

        public static float Dot(Vector3 lhs, Vector3 rhs)
        {
            return lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>Unsigned angle in degrees, 0 to 180.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float dot = Mathf.Clamp(Dot(from.normalized, to.normalized), -1f, 1f);
            return (float)Math.Acos(dot) * Mathf.Rad2Deg;
        }

        /// <summary>Linear interpolation with t clamped to [0, 1].</summary>
        public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
        {
            t = Mathf.Clamp01(t);
            return new Vector3(
                from.x + (to.x - from.x) * t,
                from.y + (to.y - from.y) * t,
                from.z + (to.z - from.z) * t);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        /// <summary>Approximate, like Unity: equal when closer than 1e-5.</summary>
        public static bool operator ==(Vector3 lhs, Vector3 rhs) { return (lhs - rhs).sqrMagnitude < kEpsilon * kEpsilon; }
        public static bool operator !=(Vector3 lhs, Vector3 rhs) { return !(lhs == rhs); }

        /// <summary>Exact comparison, as Unity's Equals (unlike ==).</summary>
        public override bool Equals(object other)
        {
            if (!(other is Vector3)) return false;
            Vector3 v = (Vector3)other;
            return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
        }

        /// <summary>"(x.x, y.y, z.z)" with one decimal, as Unity prints vectors.</summary>
        public override string ToString()
        {
            return "(" + Mathf.Fmt(x, 1) + ", " + Mathf.Fmt(y, 1) + ", " + Mathf.Fmt(z, 1) + ")";
        }
    }

    /// <summary>
    /// Rotation quaternion. Euler angles follow Unity's convention: rotate around Z, then X, then
    /// Y (q = qY * qX * qZ), with degrees; eulerAngles reads back values in [0, 360).
    /// </summary>
    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        /// <summary>Applies rhs first, then lhs.</summary>
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        /// <summary>Rotates the point by the rotation.</summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            // v' = v + w*t + q.xyz x t, with t = 2 * (q.xyz x v).
            float tx = 2f * (rotation.y * point.z - rotation.z * point.y);
            float ty = 2f * (rotation.z * point.x - rotation.x * point.z);
            float tz = 2f * (rotation.x * point.y - rotation.y * point.x);
            return new Vector3(
                point.x + rotation.w * tx + (rotation.y * tz - rotation.z * ty),
                point.y + rotation.w * ty + (rotation.z * tx - rotation.x * tz),
                point.z + rotation.w * tz + (rotation.x * ty - rotation.y * tx));
        }

        /// <summary>Approximate, like Unity 4: Dot(lhs, rhs) &gt; 0.999999.</summary>
        public static bool operator ==(Quaternion lhs, Quaternion rhs) { return Dot(lhs, rhs) > 0.999999f; }
        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion)) return false;
            Quaternion q = (Quaternion)other;
            return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            double n = (double)rotation.x * rotation.x + (double)rotation.y * rotation.y
                     + (double)rotation.z * rotation.z + (double)rotation.w * rotation.w;
            if (n <= 0.0) return identity;
            return new Quaternion((float)(-rotation.x / n), (float)(-rotation.y / n), (float)(-rotation.z / n), (float)(rotation.w / n));
        }

        /// <summary>Rotation of z degrees around Z, then x around X, then y around Y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0, hy = y * Math.PI / 360.0, hz = z * Math.PI / 360.0;
            double sx = Math.Sin(hx), cx = Math.Cos(hx);
            double sy = Math.Sin(hy), cy = Math.Cos(hy);
            double sz = Math.Sin(hz), cz = Math.Cos(hz);
            // qY * qX * qZ expanded.
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return Euler(euler.x, euler.y, euler.z);
        }

        /// <summary>Euler angles in degrees, each in [0, 360), such that Euler(eulerAngles) is this rotation.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                double n = (double)x * x + (double)y * y + (double)z * z + (double)w * w;
                if (n <= 0.0) return Vector3.zero;
                double s = 2.0 / n;
                double qx = x, qy = y, qz = z, qw = w;
                // Rotation matrix entries of R = Ry * Rx * Rz.
                double m00 = 1.0 - s * (qy * qy + qz * qz);
                double m02 = s * (qx * qz + qw * qy);
                double m10 = s * (qx * qy + qw * qz);
                double m11 = 1.0 - s * (qx * qx + qz * qz);
                double m12 = s * (qy * qz - qw * qx);
                double m20 = s * (qx * qz - qw * qy);
                double m22 = 1.0 - s * (qx * qx + qy * qy);

                double sinX = -m12;
                if (sinX > 1.0) sinX = 1.0;
                else if (sinX < -1.0) sinX = -1.0;
                double ex = Math.Asin(sinX);
                double ey, ez;
                if (Math.Abs(sinX) < 0.9999999)
                {
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    // Gimbal lock (X at +-90): only Y -+ Z is determined; put it all in Y.
                    ey = Math.Atan2(-m20, m00);
                    ez = 0.0;
                }
                const double r2d = 180.0 / Math.PI;
                return new Vector3(WrapDegrees(ex * r2d), WrapDegrees(ey * r2d), WrapDegrees(ez * r2d));
            }
            set
            {
                this = Euler(value.x, value.y, value.z);
            }
        }

        private static float WrapDegrees(double angle)
        {
            angle %= 360.0;
            if (angle < 0.0) angle += 360.0;
            float f = (float)angle;
            if (f >= 360f) f = 0f;
            return f;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        /// <summary>
        /// Rotation whose forward (+Z) is along forward and whose up (+Y) is as close to upwards as
        /// possible. A zero forward gives identity (Unity logs "Look rotation viewing vector is
        /// zero").
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            double fx = forward.x, fy = forward.y, fz = forward.z;
            double flen = Math.Sqrt(fx * fx + fy * fy + fz * fz);
            if (flen < 1e-6) return identity;
            fx /= flen; fy /= flen; fz /= flen;

            // right = upwards x forward
            double rx = upwards.y * fz - upwards.z * fy;
            double ry = upwards.z * fx - upwards.x * fz;
            double rz = upwards.x * fy - upwards.y * fx;
            double rlen = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            if (rlen < 1e-6)
            {
                // upwards is parallel to forward (or zero): turn the shortest way from +Z instead.
                return FromToRotation(Vector3.forward, forward);
            }
            rx /= rlen; ry /= rlen; rz /= rlen;

            // up = forward x right
            double ux = fy * rz - fz * ry;
            double uy = fz * rx - fx * rz;
            double uz = fx * ry - fy * rx;

            // Matrix columns are right, up, forward.
            return FromMatrix(rx, ux, fx, ry, uy, fy, rz, uz, fz);
        }

        private static Quaternion FromMatrix(double m00, double m01, double m02,
                                             double m10, double m11, double m12,
                                             double m20, double m21, double m22)
        {
            double qx, qy, qz, qw;
            double trace = m00 + m11 + m22;
            if (trace > 0.0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2.0;
                qw = 0.25 * s;
                qx = (m21 - m12) / s;
                qy = (m02 - m20) / s;
                qz = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
                qw = (m21 - m12) / s;
                qx = 0.25 * s;
                qy = (m01 + m10) / s;
                qz = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
                qw = (m02 - m20) / s;
                qx = (m01 + m10) / s;
                qy = 0.25 * s;
                qz = (m12 + m21) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
                qw = (m10 - m01) / s;
                qx = (m02 + m20) / s;
                qy = (m12 + m21) / s;
                qz = 0.25 * s;
            }
            double len = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
            return new Quaternion((float)(qx / len), (float)(qy / len), (float)(qz / len), (float)(qw / len));
        }

        /// <summary>Shortest rotation turning fromDirection onto toDirection.</summary>
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            double ax = fromDirection.x, ay = fromDirection.y, az = fromDirection.z;
            double bx = toDirection.x, by = toDirection.y, bz = toDirection.z;
            double alen = Math.Sqrt(ax * ax + ay * ay + az * az);
            double blen = Math.Sqrt(bx * bx + by * by + bz * bz);
            if (alen < 1e-6 || blen < 1e-6) return identity;
            ax /= alen; ay /= alen; az /= alen;
            bx /= blen; by /= blen; bz /= blen;

            double d = ax * bx + ay * by + az * bz;
            if (d >= 1.0 - 1e-9) return identity;
            if (d <= -1.0 + 1e-9)
            {
                // Opposite directions: half turn around any axis perpendicular to from.
                double px = 0.0, py = -az, pz = ay;            // from x (1,0,0)
                double plen = Math.Sqrt(py * py + pz * pz);
                if (plen < 1e-6)
                {
                    px = az; py = 0.0; pz = -ax;               // from x (0,1,0)
                    plen = Math.Sqrt(px * px + pz * pz);
                }
                return new Quaternion((float)(px / plen), (float)(py / plen), (float)(pz / plen), 0f);
            }
            double cx = ay * bz - az * by;
            double cy = az * bx - ax * bz;
            double cz = ax * by - ay * bx;
            double qw = 1.0 + d;
            double len = Math.Sqrt(cx * cx + cy * cy + cz * cz + qw * qw);
            return new Quaternion((float)(cx / len), (float)(cy / len), (float)(cz / len), (float)(qw / len));
        }

        /// <summary>Spherical interpolation along the shorter arc, t clamped to [0, 1].</summary>
        public static Quaternion Slerp(Quaternion from, Quaternion to, float t)
        {
            double tt = Mathf.Clamp01(t);
            double ax = from.x, ay = from.y, az = from.z, aw = from.w;
            double bx = to.x, by = to.y, bz = to.z, bw = to.w;
            double alen = Math.Sqrt(ax * ax + ay * ay + az * az + aw * aw);
            double blen = Math.Sqrt(bx * bx + by * by + bz * bz + bw * bw);
            if (alen < 1e-12 || blen < 1e-12) return identity;
            ax /= alen; ay /= alen; az /= alen; aw /= alen;
            bx /= blen; by /= blen; bz /= blen; bw /= blen;

            double cosom = ax * bx + ay * by + az * bz + aw * bw;
            if (cosom < 0.0)
            {
                cosom = -cosom;
                bx = -bx; by = -by; bz = -bz; bw = -bw;
            }
            double k0, k1;
            if (cosom > 0.9999)
            {
                // Nearly identical: plain lerp (renormalised below) avoids dividing by ~0.
                k0 = 1.0 - tt;
                k1 = tt;
            }
            else
            {
                double omega = Math.Acos(cosom);
                double sinom = Math.Sin(omega);
                k0 = Math.Sin((1.0 - tt) * omega) / sinom;
                k1 = Math.Sin(tt * omega) / sinom;
            }
            double rx = k0 * ax + k1 * bx, ry = k0 * ay + k1 * by, rz = k0 * az + k1 * bz, rw = k0 * aw + k1 * bw;
            double len = Math.Sqrt(rx * rx + ry * ry + rz * rz + rw * rw);
            return new Quaternion((float)(rx / len), (float)(ry / len), (float)(rz / len), (float)(rw / len));
        }

        /// <summary>Component-wise interpolation along the shorter arc, normalised, t clamped to [0, 1].</summary>
        public static Quaternion Lerp(Quaternion from, Quaternion to, float t)
        {
            double tt = Mathf.Clamp01(t);
            double sign = Dot(from, to) < 0f ? -1.0 : 1.0;
            double rx = from.x + (sign * to.x - from.x) * tt;
            double ry = from.y + (sign * to.y - from.y) * tt;
            double rz = from.z + (sign * to.z - from.z) * tt;
            double rw = from.w + (sign * to.w - from.w) * tt;
            double len = Math.Sqrt(rx * rx + ry * ry + rz * rz + rw * rw);
            if (len < 1e-12) return identity;
            return new Quaternion((float)(rx / len), (float)(ry / len), (float)(rz / len), (float)(rw / len));
        }

        public override string ToString()
        {
            return "(" + Mathf.Fmt(x, 1) + ", " + Mathf.Fmt(y, 1) + ", " + Mathf.Fmt(z, 1) + ", " + Mathf.Fmt(w, 1) + ")";
        }
    }

    /// <summary>Screen rectangle: position (x, y) of the top-left corner plus width and height.</summary>
    public struct Rect
    {
        private float m_XMin;
        private float m_YMin;
        private float m_Width;
        private float m_Height;

        public Rect(float left, float top, float width, float height)
        {
            m_XMin = left;
            m_YMin = top;
            m_Width = width;
            m_Height = height;
        }

        public float x { get { return m_XMin; } set { m_XMin = value; } }
        public float y { get { return m_YMin; } set { m_YMin = value; } }
        public float width { get { return m_Width; } set { m_Width = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public Vector2 center { get { return new Vector2(m_XMin + m_Width / 2, m_YMin + m_Height / 2); } }

        /// <summary>Setting xMin moves the left edge and keeps xMax where it was.</summary>
        public float xMin
        {
            get { return m_XMin; }
            set { float oldXMax = xMax; m_XMin = value; m_Width = oldXMax - m_XMin; }
        }

        public float yMin
        {
            get { return m_YMin; }
            set { float oldYMax = yMax; m_YMin = value; m_Height = oldYMax - m_YMin; }
        }

        /// <summary>Setting xMax changes the width and keeps xMin.</summary>
        public float xMax
        {
            get { return m_Width + m_XMin; }
            set { m_Width = value - m_XMin; }
        }

        public float yMax
        {
            get { return m_Height + m_YMin; }
            set { m_Height = value - m_YMin; }
        }

        /// <summary>Uses only x and y of the point.</summary>
        public bool Contains(Vector3 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public override string ToString()
        {
            return "(x:" + Mathf.Fmt(x, 2) + ", y:" + Mathf.Fmt(y, 2) + ", width:" + Mathf.Fmt(width, 2) + ", height:" + Mathf.Fmt(height, 2) + ")";
        }
    }

    /// <summary>RGBA colour with float components, normally 0 to 1.</summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
        /// <summary>Unity's yellow is (1, 0.92, 0.016).</summary>
        public static Color yellow { get { return new Color(1f, 0.921568632f, 0.0156862754f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

        /// <summary>Bytes 0-255 map to 0-1.</summary>
        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }

        public override string ToString()
        {
            return "RGBA(" + Mathf.Fmt(r, 3) + ", " + Mathf.Fmt(g, 3) + ", " + Mathf.Fmt(b, 3) + ", " + Mathf.Fmt(a, 3) + ")";
        }
    }

    /// <summary>RGBA colour with byte components 0-255.</summary>
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
        }
    }
}
