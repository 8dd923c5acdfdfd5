// Source of FadeTransitionEffect.ps (ps_2_0). Registers as TransitionEffect declares them.
//   ps_2_0
//   dcl t0.xy
//   dcl_2d s0
//   dcl_2d s1
//   texld r0, t0, s0
//   texld r1, t0, s1
//   lrp r2, c0.x, r1, r0
//   mov oC0, r2

sampler2D OldImage : register(s0);
sampler2D NewImage : register(s1);
float Progress : register(c0);

float4 main(float2 uv : TEXCOORD) : COLOR
{
    return lerp(tex2D(OldImage, uv), tex2D(NewImage, uv), Progress);
}
