/*
 * A coloured marker at a world position, drawn by a GameObject borrowed from a static pool shared
 * by all marks. The constructor stores position, colour and visibility and then calls Start
 * itself, so the view exists once the object is built. Dispose hands the view back to the pool,
 * whose release step detaches and hides it.
 */
using ClientFramework;
using ClientFramework.App;
using Framework.Common;
using Framework.Common.Tasks;
using Games.Common.Data;
using UnityEngine;

namespace GameVis.Common.Marks
{
    public class CellMark : TaskBase
    {
	    private GameObject _viewGO;
	    private Vector3 _pos;
	    private Color _color;
	    protected Material _material;
	    private bool _visible;

	    static ObjectPool<GameObject> _markViewsPool = new ObjectPool <GameObject>(CreateView, ReleaseView);

	    static GameObject CreateView()
	    {
		    var prefab = PrefabCache.Instance.GetPrefab("CellMark");
			var go = Object.Instantiate (prefab);
			go.SetActive (false);
			return go;
	    }

	    static void ReleaseView(GameObject obj)
	    {
		    obj.transform.SetParent (null);
			obj.SetActive (false);
	    }

	    public CellMark(Vector3 pos, Color color)
	    {
		    _pos = pos;
		    _color = color;
		    _visible = true;

		    Start();
	    }

	    public override void Start()
	    {
		    base.Start();

		    _viewGO = _markViewsPool.Take ();
		    var renderer = _viewGO.transform.Find ("Obj").GetComponent<Renderer> ();
		    // Reading Renderer.material gives this renderer its own material instance, so tinting
		    // one mark does not recolour other marks.
		    _material = renderer.material;

		    _viewGO.transform.position = _pos;
		    _material.color = _color;
		    _viewGO.SetActive(_visible);
	    }

	    public void Move(Vector3 pos)
	    {
		    _pos = pos;
		    _viewGO.transform.position = _pos;
	    }

	    public void Show(bool show)
	    {
		    if (_visible == show)
		    {
			    return;
		    }

		    _visible = show;
		    // The null check keeps Show harmless after Dispose has returned the view to the pool.
		    if (_viewGO != null)
		    {
			    _viewGO.SetActive(_visible);
		    }
	    }

	    public override void Dispose()
	    {
		    if (isDisposed)
		    {
			    return;
		    }

		    if (_viewGO != null)
		    {
				_material = null;

				_markViewsPool.Release (_viewGO);
				_viewGO = null;
		    }

		    base.Dispose();
	    }
    }
}
