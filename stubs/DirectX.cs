// STAND-IN for Managed DirectX (Microsoft.DirectX and Microsoft.DirectX.Direct3D). No package
// serves it and no Direct3D device exists here, so this file gives the members that PelvaFen
// calls and nothing more. The math is real (handed on to System.Numerics); the device keeps its
// states and records each frame's draw calls in LastFrame, but draws nothing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Num = System.Numerics;

namespace Microsoft.DirectX
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        internal Num.Vector3 ToNumerics()
        {
            return new Num.Vector3(X, Y, Z);
        }

        internal static Vector3 From(Num.Vector3 v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }

        public static Vector3 Cross(Vector3 left, Vector3 right)
        {
            return From(Num.Vector3.Cross(left.ToNumerics(), right.ToNumerics()));
        }

        /// <summary>
        /// A zero vector stays zero.
        /// </summary>
        public void Normalize()
        {
            float length = ToNumerics().Length();
            if (length > 0)
            {
                X /= length;
                Y /= length;
                Z /= length;
            }
        }

        public static Vector4 Transform(Vector3 source, Matrix matrix)
        {
            Num.Vector4 v = Num.Vector4.Transform(source.ToNumerics(), matrix.Value);
            return new Vector4(v.X, v.Y, v.Z, v.W);
        }

        public static Vector3 operator +(Vector3 left, Vector3 right)
        {
            return From(left.ToNumerics() + right.ToNumerics());
        }
    }

    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }
    }

    /// <summary>
    /// Row-vector matrix, as in Direct3D: a * b applies a first, the translation sits in the
    /// fourth row.
    /// </summary>
    public struct Matrix
    {
        internal Num.Matrix4x4 Value;

        Matrix(Num.Matrix4x4 value)
        {
            Value = value;
        }

        public static Matrix Identity
        {
            get { return new Matrix(Num.Matrix4x4.Identity); }
        }

        public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll)
        {
            return new Matrix(Num.Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll));
        }

        public static Matrix Translation(Vector3 offset)
        {
            return new Matrix(Num.Matrix4x4.CreateTranslation(offset.ToNumerics()));
        }

        /// <summary>
        /// Left-handed view: the camera at eye looks along +Z towards target.
        /// </summary>
        public static Matrix LookAtLH(Vector3 eye, Vector3 target, Vector3 up)
        {
            Num.Vector3 z = Num.Vector3.Normalize(target.ToNumerics() - eye.ToNumerics());
            Num.Vector3 x = Num.Vector3.Normalize(Num.Vector3.Cross(up.ToNumerics(), z));
            Num.Vector3 y = Num.Vector3.Cross(z, x);
            Num.Vector3 e = eye.ToNumerics();
            return new Matrix(new Num.Matrix4x4(
                x.X, y.X, z.X, 0,
                x.Y, y.Y, z.Y, 0,
                x.Z, y.Z, z.Z, 0,
                -Num.Vector3.Dot(x, e), -Num.Vector3.Dot(y, e), -Num.Vector3.Dot(z, e), 1));
        }

        /// <summary>
        /// Left-handed perspective projection that maps depth zNear..zFar to 0..1.
        /// </summary>
        public static Matrix PerspectiveFovLH(float fieldOfViewY, float aspectRatio, float zNear, float zFar)
        {
            float yScale = 1 / (float)Math.Tan(fieldOfViewY / 2);
            float depth = zFar / (zFar - zNear);
            return new Matrix(new Num.Matrix4x4(
                yScale / aspectRatio, 0, 0, 0,
                0, yScale, 0, 0,
                0, 0, depth, 1,
                0, 0, -zNear * depth, 0));
        }

        public static Matrix operator *(Matrix left, Matrix right)
        {
            return new Matrix(left.Value * right.Value);
        }
    }
}

namespace Microsoft.DirectX.Direct3D
{
    public enum DeviceType { Hardware = 1 }
    [Flags]
    public enum CreateFlags { SoftwareVertexProcessing = 32 }
    public enum SwapEffect { Discard = 1 }
    public enum DepthFormat { D16 = 80 }
    public enum Cull { None = 1 }
    public enum FillMode { WireFrame = 2, Solid = 3 }
    public enum ShadeMode { Flat = 1, Gouraud = 2 }
    public enum LightType { Point = 1 }
    [Flags]
    public enum ClearFlags { Target = 1, ZBuffer = 2 }
    public enum PrimitiveType { LineList = 2, TriangleList = 4 }
    [Flags]
    public enum Usage { WriteOnly = 8 }
    public enum Pool { Managed = 1 }
    [Flags]
    public enum LockFlags { None = 0 }
    [Flags]
    public enum VertexFormats { Position = 2, Normal = 16, Diffuse = 64 }

    public class PresentParameters
    {
        public bool Windowed;
        public SwapEffect SwapEffect;
        public bool EnableAutoDepthStencil;
        public DepthFormat AutoDepthStencilFormat;
    }

    public class RenderStateManager
    {
        /// <summary>
        /// Lighting starts false in this stub, whereas a Direct3D device starts with lighting on;
        /// CullMode starts at zero here, not at the counter-clockwise culling Direct3D begins with.
        /// </summary>
        public bool Lighting;
        public Cull CullMode;
        public FillMode FillMode = FillMode.Solid;
        public ShadeMode ShadeMode = ShadeMode.Gouraud;
    }

    public class Transforms
    {
        public Matrix World = Matrix.Identity;
        public Matrix View = Matrix.Identity;
        public Matrix Projection = Matrix.Identity;
    }

    public class Light
    {
        public LightType Type;
        public Vector3 Position;
        public Color Diffuse;
        public float Range;
        public float Attenuation0;
        public bool Enabled;

        /// <summary>
        /// Hands the light's settings to the device; the stand-in keeps them where they are.
        /// </summary>
        public void Update()
        {
        }
    }

    public class LightsCollection
    {
        readonly Dictionary<int, Light> lights = new Dictionary<int, Light>();

        public Light this[int index]
        {
            get
            {
                Light light;
                if (!lights.TryGetValue(index, out light))
                    lights[index] = light = new Light();
                return light;
            }
        }
    }

    /// <summary>
    /// One DrawPrimitives call as the stand-in device recorded it.
    /// </summary>
    public class DrawCall
    {
        public PrimitiveType PrimitiveType;
        public VertexBuffer Buffer;
        public int PrimitiveCount;
        public FillMode FillMode;
    }

    public class Device
    {
        public readonly RenderStateManager RenderState = new RenderStateManager();
        public readonly Transforms Transform = new Transforms();
        public readonly LightsCollection Lights = new LightsCollection();
        public VertexFormats VertexFormat;
        VertexBuffer stream0;
        List<DrawCall> frame = new List<DrawCall>();

        /// <summary>
        /// This stub ignores every argument and creates no device, so it never fails, unlike
        /// Managed DirectX, which creates a Direct3D device for the window.
        /// </summary>
        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
        {
        }

        /// <summary>
        /// The draw calls of the last presented frame.
        /// </summary>
        public List<DrawCall> LastFrame { get; private set; }

        /// <summary>
        /// This stub clears nothing; Managed DirectX fills the chosen target and depth buffers with
        /// the colour and depth given.
        /// </summary>
        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
        }

        public void BeginScene()
        {
            frame = new List<DrawCall>();
        }

        public void EndScene()
        {
        }

        /// <summary>
        /// Publishes the frame, then waits one frame interval as vertical sync would.
        /// </summary>
        public void Present()
        {
            LastFrame = frame;
            System.Threading.Thread.Sleep(16);
        }

        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes)
        {
            // This stub ignores the byte offset and every stream other than 0, unlike Direct3D,
            // which binds each stream at its offset.
            if (streamNumber == 0)
                stream0 = streamData;
        }

        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
            // This stub draws nothing and ignores startVertex; it only records the call with the
            // fill mode then in force, whereas Direct3D renders the primitives.
            DrawCall call = new DrawCall();
            call.PrimitiveType = primitiveType;
            call.Buffer = stream0;
            call.PrimitiveCount = primitiveCount;
            call.FillMode = RenderState.FillMode;
            frame.Add(call);
        }
    }

    /// <summary>
    /// Keeps its vertices in an array of the vertex type: SetData copies data in, Lock hands out
    /// the array itself for edits in place.
    /// </summary>
    public class VertexBuffer
    {
        readonly Array vertices;

        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool)
        {
            vertices = Array.CreateInstance(typeVertexType, numVerts);
        }

        public void SetData(object data, int lockAtOffset, LockFlags flags)
        {
            Array source = (Array)data;
            Array.Copy(source, 0, vertices, lockAtOffset, source.Length);
        }

        public Array Lock(int offsetToLock, LockFlags flags)
        {
            return vertices;
        }

        public void Unlock()
        {
        }
    }

    public class CustomVertex
    {
        public struct PositionNormalColored
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Normal | VertexFormats.Diffuse;
            public float X;
            public float Y;
            public float Z;
            public float Nx;
            public float Ny;
            public float Nz;
            public int Color;
        }
    }
}
