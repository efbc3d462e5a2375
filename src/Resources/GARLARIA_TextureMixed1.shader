// Mode 1 interleaver: both eyes drew to textures; this shows the left eye (_MainTex1) on the even
// columns and the right eye (_MainTex2) on the odd columns. The column is floor(uv.x * _Value),
// _Value being the screen width that the component sets.
Shader "Unlit/GARLARIA_TextureMixed1"
{
	Properties
	{
		_MainTex ("Texture", 2D) = "white" {}
		_MainTex1 ("Left Eye", 2D) = "black" {}
		_MainTex2 ("Right Eye", 2D) = "black" {}
		_Value ("Screen Width", Float) = 1920
	}
	SubShader
	{
		Tags { "Queue"="Transparent" "RenderType"="Transparent" "IgnoreProjector"="True" }
		Cull Off
		ZWrite Off
		ZTest Always

		Pass
		{
			CGPROGRAM
			#pragma vertex vert
			#pragma fragment frag
			#include "UnityCG.cginc"

			struct appdata
			{
				float4 vertex : POSITION;
				float2 uv : TEXCOORD0;
			};

			struct v2f
			{
				float4 vertex : SV_POSITION;
				float2 uv : TEXCOORD0;
			};

			sampler2D _MainTex1;
			sampler2D _MainTex2;
			float _Value;

			v2f vert (appdata v)
			{
				v2f o;
				o.vertex = UnityObjectToClipPos(v.vertex);
				o.uv = v.uv;
				return o;
			}

			fixed4 frag (v2f i) : SV_Target
			{
				if (fmod(floor(i.uv.x * _Value), 2) < 1)
				{
					return tex2D(_MainTex1, i.uv);
				}
				return tex2D(_MainTex2, i.uv);
			}
			ENDCG
		}
	}
}
