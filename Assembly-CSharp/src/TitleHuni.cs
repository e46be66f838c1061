/*
 * Drives the title character's entry: it plays the run loop at double speed from (0, 20, 128) and
 * moves it toward -z at 30 units per second. When z drops below 50, about 2.6 s later, it switches
 * to the reaction loop. Each face change puts a fresh copy of the FACE_MATERIAL resource, indexed
 * by the EFaceType value, on every child renderer tagged "face".
 */
using UnityEngine;

public class TitleHuni : MonoBehaviour
{
    /* 顔の表情列挙 */
    private enum EFaceType
    {
        Normal,     // ノーマル
        Plesure,    // ルンルン
        Happy,      // キラキラ
        Discourage, // 落ち込み
        Surprise,   // ビックリ
        Anger,      // 怒り
        Pain,       // 痛い！
        Flurry,     // 目が回る
        Desperate,  // 絶望
        Plesure2,   // ルンルン2
        Doyaa,      // ドヤァ
        Sleep,      // すやすや寝る
        Eat,        // もぐもぐ
        Love,       // はあと
        Gohan,      // ごはん
        Sleepy,     // おねむ
        Kitaa,      // キター
    };

    public enum EPhase
    {
        START_INIT,
        START,
        MAIN_INIT,
        MAIN,
    }

    private float           m_fTime;
    private EPhase          m_phase;

    /* SE再生遅れ */
    private float           m_k_fSEPlayTime = 0.5f;


    public EPhase nowPhase { get { return ( m_phase ); } }


    //	Start
    void Start()
    {
        m_phase = EPhase.START_INIT;
    }

    //	Update
    void Update()
    {
        switch( m_phase )
        {
            /* スタートアニメーション初期化 */
            case EPhase.START_INIT:
                GetComponent<Animation>().Play( "run_00_loop" );
                GetComponent<Animation>()[ "run_00_loop" ].speed = 2.0f;
                this.transform.position = new Vector3( 0f, 20f, 128f );
                changeFace( EFaceType.Plesure );
                m_fTime = m_k_fSEPlayTime;
                m_phase = EPhase.START;
                break;

            case EPhase.START:
                if (m_fTime > 0.0f)
                {
                    m_fTime -= Time.deltaTime;
                    if (m_fTime < 0.0f)
                    {
                    }
                }
                // Example: moving from z = 128 at 30 units/s, z goes below 50 after 78 / 30 ≈ 2.6
                // s.
                this.transform.position -= new Vector3(0f, 0f, 30f ) * Time.deltaTime;
                if( this.transform.position.z < 50f )
                {
                    m_phase = EPhase.MAIN_INIT;
                }
                break;

            /* メインアニメーションの初期化 */
            case EPhase.MAIN_INIT:
                GetComponent<Animation>().Play( "rea_00_00_loop" );
                changeFace( EFaceType.Plesure2 );
                m_phase = EPhase.MAIN;
                break;

            case EPhase.MAIN:
                break;
        }

    }

    //	OnDestroy
    void OnDestroy()
    {
    }

    /// <summary>
    /// 顔を変更する
    /// </summary>
    /// <param name="no">表情タイプ</param>
    private void changeFace( EFaceType no )
    {
        //ファイルが完全に開かれるまで待って、それからテクスチャを変更する
        if( SystemManager.GetIO().RequestExist() )
        {
            // While the IO manager reports a pending request, the face is left unchanged; the two
            // phase setups that call this do not call it again.
            return;
        }

        // The enum value is used as the resource index, so EFaceType order has to match the order
        // of the face materials.
        Material baseMaterial = SystemManager.GetIO().GetObj( EResource.FACE_MATERIAL, ( uint )no ) as Material;
        if ( ( baseMaterial == null ) )
        {
            return;
        }

        // Each call creates a new Material copy, and all face-tagged renderers of this object
        // share that one copy.
        Material newMaterial = Instantiate( baseMaterial );
        Renderer[] oRenderers = GetComponentsInChildren< Renderer >();
        foreach ( Renderer oRenderer in oRenderers )
        {
            if ( oRenderer.CompareTag( "face" ) )
            {
                oRenderer.material = newMaterial;
            }
        }
    }
}
