/*
 * Keeps a stack of empty GameObjects parented under this object, starting with 30. GetObject pops
 * one and tags it layer 8, building a new one if the stack is empty. SetObject resets a returned
 * object and pushes it back. m_PoolSize counts every object the pool has made, stacked or handed
 * out, and the stack is grown or trimmed against it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjPool : MonoBehaviour {
    private int m_PoolSize = 30;
    private int m_OriPoolsize;
    private float m_ExtendPersent = 0.25f;
    private float m_ShrinkPersent = 0.2f;

    private Stack<GameObject> m_pool;

    void Awake()
    {
        m_OriPoolsize = m_PoolSize;
        m_pool = new Stack<GameObject>();
        {
            for (int i = 0; i < m_PoolSize; i++)
            {
                GameObject owner = new GameObject();
                owner.transform.parent = this.transform;
                owner.transform.localScale = this.transform.localScale;
                owner.name = "obj";
                m_pool.Push(owner);
            }
        }
    }

    public GameObject GetObject()
    {

        if (m_pool.Count > 0)
        {
            GameObject owner = m_pool.Pop();
            owner.layer = 8;

            // With size 30 this fires once fewer than 7.5 remain. ExtendPool then adds objects
            // while the size is at most 37.5, taking it to 38.
            if (m_pool.Count < m_PoolSize* m_ExtendPersent)
            {
                StartCoroutine("ExtendPool");
            }

            return owner;
        }
        else
        {
            GameObject owner = new GameObject();
            owner.transform.parent = this.transform;
            owner.transform.localScale = this.transform.localScale;
            owner.name = "obj";
            owner.layer = 8;
            m_PoolSize++;

            return owner;
        }
    }

    public void SetObject( GameObject owner )
    {
        owner.layer = 0;
        owner.transform.parent = this.transform;
        owner.name = "obj";
        owner.transform.localPosition = this.transform.localPosition;
        owner.transform.localScale = this.transform.localScale;

        Component[] components = owner.GetComponents<Component>();
        // Starting at 1 keeps the first component, the Transform, and removes everything added
        // while the object was out.
        for (int i = 1; i < components.Length; i++)
        {
            Destroy(components[i]);
        }



        m_pool.Push(owner);

        // Trims only when more than 80% of the pool is back in the stack and 80% of the size still
        // exceeds the starting size.
        if (m_pool.Count > m_PoolSize * (1.0f-m_ShrinkPersent) && m_PoolSize * (1.0f - m_ShrinkPersent) > m_OriPoolsize)
        {
            StartCoroutine("ShrinkPool");
        }
    }

    /// <summary>
    /// The whole loop runs before the first yield, so growth finishes inside the StartCoroutine
    /// call.
    /// </summary>
    IEnumerator ExtendPool()
    {
        float tagetsize = m_PoolSize * (1.0f + m_ExtendPersent);

        while (m_PoolSize <= tagetsize)
        {
            GameObject owner = new GameObject();
            owner.transform.parent = this.transform;
            owner.transform.localScale = this.transform.localScale;
            owner.name = "obj";
            m_pool.Push(owner);

            m_PoolSize++;
        }

        yield return null;
    }
    IEnumerator ShrinkPool()
    {
        float tagetsize = m_PoolSize * (1.0f - m_ShrinkPersent);

        // From size 50 the target is 40, and the loop runs until the size is 39, destroying 11
        // stacked objects.
        while (m_PoolSize >= tagetsize)
        {
                 DestroyImmediate(m_pool.Pop());
            
            m_PoolSize--;
        }

        yield return null;
    }

    public bool CheakPool()
    {
        Debug.Log(m_pool.Count +" / "+ m_PoolSize);
        // When the stack holds fewer than m_PoolSize, RecoveryPool pushes new objects for the
        // difference without changing m_PoolSize.
        if (m_pool.Count == m_PoolSize)
            return true;
        else
        {
            RecoveryPool();
            return false;
        }
        
    }

    void RecoveryPool()
    {
        int missing = m_PoolSize - m_pool.Count;
        Debug.Log("메모리를 재정비합니다.");
        for (int i = 0; i < missing; i++)
        {
            GameObject owner = new GameObject();
            owner.transform.parent = this.transform;
            owner.transform.localScale = this.transform.localScale;
            owner.name = "obj";
            m_pool.Push(owner);
        }
    }
}
