/*
 * Records each fragment's starting position on Awake. SetFrag shows this canvas and tweens one
 * fragment over two seconds to its matching move point, and Reset snaps every fragment back.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

namespace DeathLoop
{
    public class MaskCanvas : MonoBehaviour
    {
        public List<Vector3> start = new List<Vector3>();
        public GameObject[] frags;
        public Transform[] moves;
        
        private void Awake()
        {
            foreach (var m in frags)
            {
                start.Add(m.transform.position);
            }
        }

        public void Reset()
        {
            if (start.Count == 0) return;
            // start was filled in frags order, so index i in both refers to the same fragment.
            for (int i = 0; i < frags.Length; i++)
            {
                frags[i].transform.position = start[i];
            }
        }

        public void SetFrag(int index)
        {
            gameObject.SetActive(true);
            frags[index].transform.DOMove(moves[index].position, 2f);
        }
    }
}
