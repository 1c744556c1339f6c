/*
 * Drives the arrow between two stages: SetChallange scrolls the texture sideways every frame,
 * while SetClear swaps in the chain texture and stops the scrolling.
 */
using UnityEngine;

public class StageArrow : MonoBehaviour 
{
	bool m_uvAni = false;

	public UITexture m_texture;

	float m_fx = 0.0f;

	public void SetChallange()
	{
		m_uvAni = true;
	}

	public void SetClear()
	{
		m_texture.mainTexture = Resources.Load( "Textures/World/Chain", typeof( Texture ) ) as Texture;
		m_uvAni = false;
	}

	void Update()
	{
		if( m_uvAni == false )
			return ;

		float delta = 0.5f * Time.deltaTime;

		m_texture.uvRect = new Rect( m_fx, 0.0f, 1.0f, 1.0f );

		m_fx -= delta;

		if( m_fx >= 1.0f ) m_fx = 0.0f;
	}
}
