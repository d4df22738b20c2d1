using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace PelvaFen
{
    /// <summary>
    /// Owns the Direct3D device of one window: its render states, lights and transforms, and the
    /// begin and end of every frame.
    /// </summary>
    class ScoOteREngine
    {
        Device device;
        public ScoOteREngine(Control target)
        {
            PresentParameters presentParams = new PresentParameters();
            presentParams.Windowed = true;
            presentParams.SwapEffect = SwapEffect.Discard;
            presentParams.EnableAutoDepthStencil = true;
            presentParams.AutoDepthStencilFormat = DepthFormat.D16;
            device = new Device(0, DeviceType.Hardware, target, CreateFlags.SoftwareVertexProcessing, presentParams);
            float aspect = (float)target.ClientSize.Width / Math.Max(1, target.ClientSize.Height);
            device.Transform.Projection = Matrix.PerspectiveFovLH((float)Math.PI / 4, aspect, 0.1f, 1000f);
            device.Transform.View = Matrix.LookAtLH(new Vector3(0, 0, -10), new Vector3(0, 0, 0), new Vector3(0, 1, 0));
        }
        public Device CurrentDevice { get { return device; } }
        public void SetLighting(bool lighting)
        {
            device.RenderState.Lighting = lighting;
        }
        public void SetCulling(Cull cull)
        {
            device.RenderState.CullMode = cull;
        }
        public void SetFillMode(FillMode mode)
        {
            device.RenderState.FillMode = mode;
        }
        /// <summary>
        /// Places one light of the given type at each of the two corners and enables both.
        /// </summary>
        public void SetUpLights(LightType type, Vector3 max, Vector3 min)
        {
            Vector3[] corners = { max, min };
            for (int i = 0; i < corners.Length; i++)
            {
                device.Lights[i].Type = type;
                device.Lights[i].Position = corners[i];
                device.Lights[i].Diffuse = Color.White;
                device.Lights[i].Range = 1000f;
                device.Lights[i].Attenuation0 = 1f;
                device.Lights[i].Enabled = true;
                device.Lights[i].Update();
            }
        }
        public void PreRender()
        {
            // The render option "Smoothness" is read every frame: ticked gives smooth shading,
            // unticked flat shading.
            device.RenderState.ShadeMode = (bool)Program.RenderList["Smoothness"] ? ShadeMode.Gouraud : ShadeMode.Flat;
            device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);
            device.BeginScene();
        }
        public void PostRender()
        {
            device.EndScene();
            device.Present();
        }
        public void SetWorldMatrix(Matrix world)
        {
            device.Transform.World = world;
        }
    }
}
