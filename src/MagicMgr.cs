/*
 * Pattern-drawing window for casting spells. Nodes under pointFolder are numbered in child order,
 * and node 0 acts as the start. As the pointer enters nodes, their ids are appended to sequence
 * and a link image is stretched between the last two entered. OverDraw compares sequence with
 * every InfoMap password and uses the first exact match; if drawing had started but nothing
 * matched, it shows a prompt and uses fakeMagic. Opening through Switch plays a sound, resets
 * nodes and links via Init and shows the default mask, and OverDraw closes the mask.
 */
using System.Collections.Generic;
using UnityEngine;
using DordeNex.Manager;

public class MagicMgr : WindowBase
{
    public Transform pointFolder;
    public Transform pathFolder;
    public GameObject linkPrefab;
    public List<MagicNode> nodes;
    public List<int> sequence;
    public bool isStart = false;
    /// <summary>
    /// depart and final are the two ends of the newest link.
    /// </summary>
    RectTransform depart, final;
    public float nodeScale = 1f;

    private void Awake()
    {
        nodes = new List<MagicNode>();
        sequence = new List<int>();
        // Node ids are indices in nodes; children without a MagicNode are skipped.
        for (int i = 0; i < pointFolder.childCount; i++)
        {
            MagicNode curNode;
            if ((curNode = pointFolder.GetChild(i).GetComponent<MagicNode>()) != null)
            {
                nodes.Add(curNode);
                curNode.id = nodes.Count - 1;
                curNode.mgr = this;
            }
        }
    }

    /// <summary>
    /// StartDraw has already set depart to node 0, so the first picked node fills final, and each
    /// later pick moves final into depart; every link joins two consecutive picks. The start node
    /// itself is never added to sequence, so passwords begin with the first node after it.
    /// </summary>
    public void AddSequence(MagicNode node)
    {
        if (depart == null)
        {
            depart = node.GetComponent<RectTransform>();
        }
        else if (final == null)
        {
            final = node.GetComponent<RectTransform>();
        }
        else
        {
            depart = final;
            final = node.GetComponent<RectTransform>();
        }

        sequence.Add(node.id);
    }

    public void ScaleAll()
    {
        // Scales every child of pointFolder, including children without a MagicNode.
        for (int i = 0; i < pointFolder.childCount; i++)
        {
            pointFolder.GetChild(i).transform.localScale = new Vector3(nodeScale, nodeScale, nodeScale);
        }
    }

    public void CreateLink()
    {
        // No link is drawn until both ends exist.
        if (final == null)
        {
            return;
        }

        float angle;
        Vector2 pos;
        Vector2 delta = new Vector2(final.anchoredPosition.x - depart.anchoredPosition.x,
            final.anchoredPosition.y - depart.anchoredPosition.y);
        // The distance becomes the link's height, so the prefab's length runs along its local y
        // axis. Ends at (0,0) and (30,40) give length 50 and centre (15,20).
        float distance = delta.magnitude;
        pos = new Vector2(depart.anchoredPosition.x / 2 + final.anchoredPosition.x / 2, depart.anchoredPosition.y / 2 + final.anchoredPosition.y / 2);
        // Atan2 is given x first, so the angle is measured clockwise from +y; for (30,40) it is
        // about 36.87 degrees, and rotating by its negative turns the link's y axis toward final.
        angle = Mathf.Rad2Deg * Mathf.Atan2((final.position.x - depart.position.x),
            (final.position.y - depart.position.y));
        GameObject link = GameObject.Instantiate(linkPrefab, pos, Quaternion.Euler(0, 0, -angle));
        // SetParent keeps the world position, so the anchored position is set again afterwards in
        // pathFolder's space.
        link.transform.SetParent(pathFolder);
        RectTransform linkRect = link.GetComponent<RectTransform>();
        linkRect.anchoredPosition = pos;
        linkRect.sizeDelta = new Vector2(linkRect.sizeDelta.x, distance);
        // Only x is scaled, so link thickness follows nodeScale while length comes from sizeDelta.
        link.transform.localScale = new Vector3(nodeScale, link.transform.localScale.y, link.transform.localScale.z);
    }

    public void Init()
    {
        depart = null;
        final = null;
        sequence.Clear();
        isStart = false;
        // Node 0 gets the start animation and keeps its selected flag; every other node gets the
        // idle animation and is unselected.
        nodes[0].armature.animation.Play("A1", -1);
        for (int i = 1; i < nodes.Count; i++)
        {
            nodes[i].armature.animation.Play("B1", -1);
            nodes[i].Init();
        }
        // Destroy takes effect at the end of the frame, so childCount and the indices stay stable
        // during this loop.
        for (int i = 0; i < pathFolder.childCount; i++)
        {
            Destroy(pathFolder.GetChild(i).gameObject);
        }
    }

    protected override void Switch(bool toOpen)
    {
        base.Switch(toOpen);

        if (toOpen)
        {
            AudioManager.Instance.PlayEffect("魔杖", 0.5f, false);
            Init();
            MaskMgr.Instance.SetMask();
        }
    }

    public void OverDraw()
    {
        // Matching runs only if StartDraw ran; otherwise the call just resets the flag and closes
        // the mask.
        MagicInfo magic = isStart ? MatchPath() : null;
        if (magic != null)
        {
            UseTheMagic(magic);
        }
        else if (isStart)
        {
            WM.windowList["FloatPrompt"].GetComponent<FloatPrompt>().Open("什么都没发生");
            UseTheMagic(InfoMap.Instance.fakeMagic);
        }
        isStart = false;
        MaskMgr.Instance.CloseMask();
    }

    public void UseTheMagic(MagicInfo magic)
    {
        magic.Use();
    }

    public void StartDraw()
    {
        isStart = true;
        depart = nodes[0].GetComponent<RectTransform>();
    }

    /// <summary>
    /// Lengths must match before elements are compared, so a prefix of a longer password never
    /// matches. Returns the first match in list order, or null when none matches.
    /// </summary>
    public MagicInfo MatchPath()
    {
        List<MagicInfo> magicList = InfoMap.Instance.magics;

        for (int i = 0; i < magicList.Count; i++)
        {
            if (sequence.Count == magicList[i].passward.GetLength(0))
            {
                bool isRight = true;
                for (int j = 0; j < sequence.Count; j++)
                {
                    if (sequence[j] != magicList[i].passward[j])
                    {
                        isRight = false;
                        break;
                    }
                }
                if (isRight)
                {
                    print("magic:" + magicList[i].name);
                    return magicList[i];
                }
            }
        }
        print("No Magic");
        return null;
    }
}
