/*
 * Builds the bird page grid at startup by cloning the template once per database entry under the
 * content transform and initialising each clone with its entry and position. It then hides the
 * template and hands the finished list to the viewer, so popup indexes match the grid order.
 */
using System.Collections.Generic;
using UnityEngine;

public class BirdPageManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_template;

    [SerializeField]
    private BirdPageDatabase m_birdPageDatabase;

    [SerializeField]
    private Transform m_content;

    [SerializeField]
    private BirdViewer m_birdViewer;

    List<BirdPageItem> m_itemList;

    void Start()
    {
        m_itemList = new List<BirdPageItem>();
        for (int i = 0; i < m_birdPageDatabase.Items.Count; ++i)
        {
            GameObject g = Instantiate(m_template, m_content);
            g.transform.localScale = Vector3.one;
            g.SetActive(true);
            BirdPageItem item = g.GetComponent<BirdPageItem>();
            item.Init(m_birdPageDatabase.Items[i], i);
            m_itemList.Add(item);
        }
        m_template.SetActive(false);

        m_birdViewer.SetList(m_itemList);
    }
}
