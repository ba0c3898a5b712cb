/*
 * Cycles material indices; the counter advances before returning, so three materials yield 1, 2,
 * 0, 1 in turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialHolder : MonoBehaviour
{
    [SerializeField]
    public List<Material> m_Mats;

    int IndexGiver = 0;

    public int GiveIndex()
    {
        IndexGiver++;

        if(IndexGiver >= m_Mats.Count)
        {
            IndexGiver = 0;
        }

        return IndexGiver;
    }
}
