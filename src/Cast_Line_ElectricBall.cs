/// <summary>
/// Electric ball that zaps enemies on a timer rather than on contact. SetData puts the ball under a
/// new empty parent that carries DestroyWall and its own small trigger. Update moves that parent,
/// runs DoDamage every Interval and destroys the parent at FlyTime, which takes the ball with it
/// and fires its OnDestroy hit effect. The ball's own trigger is widened to DamageRange, but its
/// OnTriggerEnter2D does nothing.
/// </summary>
public class Cast_Line_ElectricBall : Cast_Line_Normal
{
    protected UnityEngine.GameObject parentObj;
    private float damageTime;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, UnityEngine.Vector2 direct_, System.Collections.Generic.Dictionary<string, UnityEngine.GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);
        collider2.radius = skillVo.DamageRange * MapManager.textSize;
        parentObj = new UnityEngine.GameObject();
        parentObj.transform.position = transform.position;
        parentObj.AddComponent<DestroyWall>();
        var rb = parentObj.AddComponent<UnityEngine.Rigidbody2D>();
        rb.bodyType = UnityEngine.RigidbodyType2D.Kinematic;
        var collider2D = parentObj.AddComponent<UnityEngine.CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = 0.03f;
        transform.parent = parentObj.transform;
    }

    protected override void Update()
    {
        // The parent is moved and the ball follows as its child. Base Update is not called, so
        // Cast_Base's Dispose timeout never runs here.
        parentObj.transform.position += (UnityEngine.Vector3)direct.normalized * speed;
        // damageTime starts at zero, so the first Update zaps at once and later zaps follow every
        // Interval.
        if (UnityEngine.Time.time > damageTime)
        {
            damageTime = UnityEngine.Time.time + skillVo.Interval;
            DoDamage();
        }
        if (UnityEngine.Time.time > destoryTime)
        {
            Destroy(parentObj);
        }
    }

    protected override void OnTriggerEnter2D(UnityEngine.Collider2D collision)
    {

    }

    private void DoDamage()
    {
        var list = CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = 0; i < list.Count; i++)
        {
            if (magicRes.ContainsKey("SubEffect"))
            {
                UnityEngine.Vector2 dirLine = list[i].currPos - transform.position;
                var subEff = UnityEngine.Object.Instantiate(magicRes["SubEffect"]);
                UnityEngine.Object.Destroy(subEff, 1);
                var eff = subEff.GetComponentInChildren<UnityEngine.ParticleSystem>();
                subEff.transform.position = transform.position;
                var main = eff.main;
                // The beam particle is stretched to 2.25 times (1.8/0.8) the target distance: a
                // target 0.4 units away gives startSizeX 0.9.
                main.startSizeX = dirLine.magnitude * 1.8f / 0.8f;
                // This uses the same 0 to 360° angle from left as Cast_Base but without the 90°
                // offset, so the beam points from the ball to the target.
                main.startRotation = 0.017453292f * (dirLine.y < 0 ? (360 - UnityEngine.Vector2.Angle(dirLine, UnityEngine.Vector2.left)) : UnityEngine.Vector2.Angle(dirLine, UnityEngine.Vector2.left));
            }
            if (magicRes.ContainsKey("HitEffect"))
            {
                UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["HitEffect"], list[i].transform.position, UnityEngine.Quaternion.identity), 2);
            }
            list[i].ReduceHp(caster, skillVo);
        }
    }

    private void OnDestroy()
    {
        if (magicRes.ContainsKey("HitEffect"))
        {
            UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate(magicRes["HitEffect"], transform.position, UnityEngine.Quaternion.identity), 2);
        }
    }
}
