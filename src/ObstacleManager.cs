/*
 * Builds obstacles around a central pillar from sheet data and breaks them apart when hit.
 * Initialize fills modelArray from the model sheet and groups difficulty-sheet row indexes by
 * difficulty. GenerateObsOnLevel draws from those groups through GetRandomModel and returns a
 * shuffled ModelData list. CreateObs turns one ModelData into a sector, cube or cylinder, and
 * clones it around the pillar when it has parts. DestroyByCollider either crushes the object in
 * place with DoCrush, or hides it and scatters new smaller pieces with DoCrushSeparate; both
 * coroutines push pieces outward while they fall for about one second, then destroy them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using SimpleJSON;

/// <summary>
/// Values come from casting the model sheet's integer type column, so this order is the sheet's
/// numbering; CreateObs builds only Sector, Cube and Cylinder.
/// </summary>
public enum ModelType
{
    Sector,
    Cube,
    Cylinder,
    BS,
    BM,
    BL,
    BXL,
    DS,
    DM,
    DL,
    DXL,
    Num,
}
/// <summary>
/// 障碍物管理器
/// 
/// </summary>
public class ObstacleManager : SingletonManager<ObstacleManager>
{
    /// <summary>
    /// Set to the model sheet's row count in Initialize, and modelArray is allocated with exactly
    /// this many entries.
    /// </summary>
    public static int OBSTACLE_COUNT = 0;
    /// <summary>
    /// Parent of every obstacle CreateObs returns and of the empty holders made when splitting or
    /// separating.
    /// </summary>
    public Transform ParentTrans { get; set; }
    /// <summary>
    /// Its world position is the vertical axis that cube and cylinder copies are rotated around in
    /// SetParts.
    /// </summary>
    public Transform Pillar { get; set; }
    public const string CUBE = "Cube";
    public const string CYLINDER = "Cylinder";
    public const string BASE = "Base";
    public const string DIAMOND = "Diamond";
    private ModelData[] modelArray;
    /// <summary>
    /// Keys 0 to 4, each holding difficulty-sheet row indexes; GetRandomModel uses those indexes
    /// directly into modelArray, so the two sheets' rows must line up.
    /// </summary>
    private Dictionary<int, List<int>> difficultDic;
    private Material crushMat;
    private float width;
    private float leaveSpeed;
    /// <summary>
    /// Negative vertical acceleration for falling pieces; Initialize reads it from config and every
    /// DestroyByCollider call overwrites it.
    /// </summary>
    private float leaveGravity;
    /// <summary>
    /// Total pieces for each PARTS value, indexed by its integer value; SetParts' pieceArr holds
    /// one less for each, the copies added beside the original.
    /// </summary>
    private int[] partsArr = { 1, 2, 3, 4, 6 };
    /// <summary>
    /// Slice angle for sectors of 120 degrees or more, and the fixed tilt DoCrush gives cubes.
    /// </summary>
    private const int SEPARATE_ANGLE = 30;
    public override void Initialize()
    {
        Singleton<SectorCreater>.Instance.Initialize();
        width = GameConstants.DEFAULT_OBSTACLE_WIDTH;
        crushMat = ResourceManager.LoadResource<Material>("Materials/crush");
        leaveGravity = -GameData.GetInstance().GetFloat(GameConstants.CONFIG_VERTICAL_GRAVITY, GameConstants.DEFAULT_VERTICAL_GRAVITY);
        leaveSpeed = GameConstants.DEFAULT_HORIZONTAL_SPEED;

        //模型数组
        var modelSheet = ResourceManager.LoadSheet("model");
        OBSTACLE_COUNT = modelSheet.Count;
        modelArray = new ModelData[OBSTACLE_COUNT];
        for (int i = 0; i < modelSheet.Count; i++)
        {
            // The type and parts columns are cast straight to enums, so sheet values must follow
            // the enum numbering.
            ModelData data = new ModelData((ModelType)modelSheet[i]["type"].AsInt, (PARTS)modelSheet[i]["parts"].AsInt, modelSheet[i]["thick"].AsFloat, modelSheet[i]["angle"].AsFloat, modelSheet[i]["width"].AsFloat);
            modelArray[i] = data;
        }

        //模型难度表
        var difficultySheet = ResourceManager.LoadSheet("data_obstacle_difficulty");
        difficultDic = new Dictionary<int, List<int>>();
        // Only buckets 0 to 4 exist, so a difficulty outside that range in the sheet makes the
        // indexer below throw KeyNotFoundException.
        for (int i = 0; i < 5; i++)
        {
            difficultDic.Add(i, new List<int>());
        }
        for (int i = 0; i < difficultySheet.Count; i++)
        {
            int diff = (int)difficultySheet[i]["difficulty"];
            // The row index i is stored, not an id, and later serves as a modelArray index.
            difficultDic[diff].Add(i);
        }
    }

    public override void UnInitialize()
    {
    }

    /// <summary>
    /// 随机出障碍物模型
    /// </summary>
    public List<ModelData> GenerateObsOnLevel(LevelData data)
    {
        // obsArr[i] is how many models of difficulty i to draw; obsArr {0,2,1} yields two
        // difficulty-1 models and one difficulty-2 model before shuffling.
        List<ModelData> dataList = new List<ModelData>();
        int num = data.obstacleNum;
        int seriesNum = data.seriesNum;
        int[] arr = data.obsArr;
        //index:0 不使用，从1开始算起
        for (int i = 1; i < arr.Length; i++)
        {
            int cnt = arr[i];
            for (int j = 0; j < cnt; j++)
            {
                dataList.Add(GetRandomModel(i));
            }
        }

        //洗牌
        List<ModelData> resultDataList = new List<ModelData>();
        System.Random rd = new System.Random();
        foreach (var item in dataList)
        {
            // Inserting each item at a random slot from 0 to the current count gives a uniform
            // shuffle: with [A,B] built, C goes to slot 0, 1 or 2 with equal chance.
            resultDataList.Insert(rd.Next(resultDataList.Count + 1), item);
        }

        return resultDataList;
    }

    /// <summary>
    /// Picks uniformly within one difficulty bucket; Random.Range's int overload excludes the upper
    /// bound, so r stays in range, but an empty bucket makes list[0] throw.
    /// </summary>
    public ModelData GetRandomModel(int difficulty)
    {
        var list = difficultDic[difficulty];
        int r = Random.Range(0, list.Count);
        return modelArray[list[r]];
    }

    /// <summary>
    /// 生成障碍物
    /// </summary>
    public GameObject CreateObs(ModelData data, int index, bool removeCollider)
    {
        // Only Sector, Cube and Cylinder are built; any other type returns null before parts,
        // colliders or parenting are touched.
        GameObject obj = null;
        switch (data.modelType)
        {
            case ModelType.Sector:
                obj = Singleton<SectorCreater>.Instance.CreateCylinder(width, (int)data.angle, data.thick);
                obj.AddComponent<SectorObstacle>();
                break;
            case ModelType.Cube:
                obj = SingletonManager<ObjectPool>.Instance.GetObject(ObstacleManager.CUBE, "Prefab/Obstacle/Cube");
                obj.AddComponent<CubeObstacle>();
                // x is the radial length shared by all obstacles, y the thickness and z the cube's
                // own width from the sheet.
                obj.transform.localScale = new Vector3(width, data.thick, data.width);
                obj.transform.localPosition += new Vector3(width / 2, 0, 0);
                break;
            case ModelType.Cylinder:
                obj = SingletonManager<ObjectPool>.Instance.GetObject(ObstacleManager.CYLINDER, "Prefab/Obstacle/Cylinder");
                obj.AddComponent<CylinderObstacle>();
                obj.transform.localScale = new Vector3(data.thick, width / 2, data.thick);//默认单位scale半径是0.5,height是1
                obj.transform.localPosition += new Vector3(width / 2, 0, 0);
                break;
            default:
                return null;
        }

        // SetParts sets each copy's index and collider itself, since the steps below touch only
        // the root object's components.
        if (data.parts != PARTS.NONE)//对于BXL,DXL不变
        {
            SetParts(obj, data.parts, data.modelType, index, removeCollider);
        }

        //去掉碰撞体
        if (removeCollider)
        {
            obj.GetComponent<Collider>().enabled = false;
        }

        obj.GetComponent<ObstacleBase>().SetIndex(index);
        obj.transform.SetParent(ParentTrans);
        return obj;
    }

    /// <summary>
    /// Adds num rotated copies of obj as children, giving num+1 evenly spaced pieces; each copy
    /// sits under its own empty holder, which is why DoCrush reaches copy i through
    /// GetChild(i).GetChild(0).
    /// </summary>
    private void SetParts(GameObject obj, PARTS part, ModelType mType, int index, bool removeCollider)
    {
        // A template is cloned once up front because obj gains children in the loop; cloning obj
        // itself would carry earlier copies into later ones.
        GameObject objParent = GameObject.Instantiate(obj);
        int[] pieceArr = { 0, 1, 2, 3, 5 };
        int num = pieceArr[(int)part];

        var emptyPrefab = ResourceManager.LoadPrefab("Prefab/Obstacle/Empty");

        for (int i = 0; i < num; i++)
        {
            var obs = GameObject.Instantiate(objParent);
            var empty = GameObject.Instantiate(emptyPrefab);
            empty.transform.SetParent(ParentTrans);
            obs.transform.SetParent(empty.transform);

            //绕中轴一定角度
            if (mType == ModelType.Sector)
            {
                // Integer steps of 360/(num+1): with num 2 the copies turn 120 and 240 degrees,
                // with num 5 they turn 60, 120, 180, 240 and 300.
                obs.transform.localRotation = Quaternion.Euler(0, 360 / (num + 1) * (i + 1), 0);
            }
            else//对于柱体和立方体，绕柱子对称
            {
                // RotateAround both moves and turns the copy about the pillar's vertical axis, so
                // with two pieces the copy lands on the opposite side.
                obs.transform.RotateAround(Pillar.position, Vector3.up, 360 / (num + 1) * (i + 1));
            }
            obs.GetComponent<ObstacleBase>().index = index;
            if (removeCollider)
            {
                obs.GetComponent<Collider>().enabled = false;
            }
            // The holder is parented to ParentTrans first and only then moved under obj, so the
            // copy ends up one level below obj inside its holder.
            empty.transform.SetParent(obj.transform);
        }
        // DestroyImmediate removes the template within this call, so it does not remain in the
        // scene alongside the copies.
        DestroyImmediate(objParent);
    }

    /// <summary>
    /// Destroys the obstacle outright rather than returning it to ObjectPool; a null obs is
    /// ignored.
    /// </summary>
    public void RecycleObs(ObstacleData obsData)
    {
        if (obsData.obs != null)
        {
            Destroy(obsData.obs);
        }
    }

    /// <summary>
    /// Picks the break style: sectors always split into new slices, cubes thicker than 1 into
    /// layers, other cubes wider than 1 into halves, everything else crushes in place. Thickness is
    /// tested first, so a cube both thick and wide takes the layer path.
    /// </summary>
    public void DestroyByCollider(GameObject obj, ModelData data, bool isSuper)
    {
        // Coroutines read leaveGravity on every step, so this also changes the fall of pieces
        // still flying from earlier hits.
        leaveGravity = isSuper ? -GameConstants.DEFAULT_VERTICAL_GRAVITY_SUPER : -GameConstants.DEFAULT_VERTICAL_GRAVITY;

        //扇形
        if (data.modelType == ModelType.Sector)
        {
            DestroyBySeparateSector(obj, data);
            return;
        }
        else if (data.modelType == ModelType.Cube && data.thick > 1f)//立方体底部大于1，分离
        {
            DestroyBySeparateCube(obj, data);
            return;
        }
        else if (data.modelType == ModelType.Cube && data.width > 1f)//区分大小立方体
        {
            DestroyBySeparateCubeWidth(obj, data);
            return;
        }

        obj.GetComponent<MeshRenderer>().material = crushMat;
        obj.GetComponent<Collider>().enabled = false;

        // GetComponentsInChildren includes obj itself and the part copies SetParts added, so no
        // copy keeps a live collider or its old material.
        Collider[] colliderArr = obj.GetComponentsInChildren<Collider>();
        for (int i = 0; i < colliderArr.Length; i++)
        {
            colliderArr[i].enabled = false;
        }

        MeshRenderer[] meshArr = obj.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < meshArr.Length; i++)
        {
            meshArr[i].material = crushMat;
        }

        obj.GetComponent<ObstacleBase>().StopRotate();

        StartCoroutine(DoCrush(obj, data));
        Debug.Log(">>>方向：" + obj.transform.right);
    }

    /// <summary>
    /// Moves obj along its crush direction and drops it under leaveGravity for about one second of
    /// fixed steps, while each part copy also flies out along its own direction at twice the speed;
    /// then destroys obj.
    /// </summary>
    private IEnumerator DoCrush(GameObject obj, ModelData data)
    {
        Vector3 moveDir = GetCrushDir(obj, data);
        float spendTime = 0;
        float curHeight = 0;
        float curSpeed = 0;//height初速度为0

        float rotAngle = data.modelType == ModelType.Cube ? SEPARATE_ANGLE : -60;////由于分离处理，所以这里的角度设置得小
        bool needRot = data.parts == PARTS.ONE;//不分体时，摔下去有旋转
        int childNum = obj.transform.childCount;//分体时，所有子物体都要添加一个方向

        Vector3[] dirArr = new Vector3[childNum];
        if (data.modelType == ModelType.Sector)
        {
            float curAngle = obj.GetComponent<SectorObstacle>().GetCurAngle();
            if (data.angle > 180)
            {
                // Sectors wider than 180 degrees skip the per-child scatter, so their copies only
                // move with obj.
                childNum = 0;
            }
            for (int i = 0; i < childNum; i++)
            {
                dirArr[i] = GetSecChildDir(obj.transform.GetChild(i).GetChild(0).gameObject, i, data, curAngle);
            }
        }
        else
        {
            for (int i = 0; i < childNum; i++)
            {
                dirArr[i] = GetCrushDir(obj.transform.GetChild(i).GetChild(0).gameObject, data);
            }
        }

        // spendTime grows by fixedDeltaTime per loop, so with a 0.02 step the loop runs 50 times.
        while (spendTime < 1)
        {
            if (obj == null)
            {
                // obj can be destroyed elsewhere, such as by RecycleObs, and the loop then stops
                // without touching it.
                break;
            }
            //object移动
            obj.transform.position += moveDir * Time.fixedDeltaTime * leaveSpeed;
            //object旋转
            if (needRot)
            {
                // Sets the z angle to rotAngle every step rather than adding to it, so the object
                // holds one fixed tilt instead of spinning.
                obj.transform.localRotation = Quaternion.Euler(obj.transform.localRotation.eulerAngles.x, obj.transform.localRotation.eulerAngles.y, rotAngle);
            }

            // Displacement over one fixed step from s = v t + a t²/2, then v is advanced; with
            // leaveGravity -10 and step 0.02 the first step drops 0.002 and the second 0.006.
            curHeight = curSpeed * Time.fixedDeltaTime + 0.5f * leaveGravity * Mathf.Pow(Time.fixedDeltaTime, 2);
            curSpeed += leaveGravity * Time.fixedDeltaTime;
            obj.transform.position += new Vector3(0, curHeight, 0);

            for (int i = 0; i < childNum; i++)
            {
                var tempTrans = obj.transform.GetChild(i).GetChild(0);
                // Children already inherit obj's motion, so this outward push and the extra drop
                // below add on top of it.
                tempTrans.position += dirArr[i] * Time.fixedDeltaTime * leaveSpeed * 2;//由于是分块，透视关系不大明显，这里提高速度
                tempTrans.position += new Vector3(0, curHeight, 0);
            }

            spendTime += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        if (obj != null)
        {
            Destroy(obj);
        }
        yield return null;
    }

    /// <summary>
    /// Cylinders fly along -up, cubes along right, sectors toward their midpoint angle; any other
    /// type keeps right.
    /// </summary>
    private Vector3 GetCrushDir(GameObject obj, ModelData data)
    {
        Vector3 dir = obj.transform.right;
        switch (data.modelType)
        {
            case ModelType.Cylinder:
                dir = -obj.transform.up;//白色
                break;
            case ModelType.Cube:
                dir = obj.transform.right;//蓝色
                break;
            case ModelType.Sector:
                dir = obj.transform.right;//黄色或者蓝色z轴两个扇形
                //扇形偏离中轴角度
                float curAngle = obj.GetComponent<SectorObstacle>().GetCurAngle();
                // Subtracting half the span points at the sector's middle: at curAngle 90 with a
                // 60-degree sector the direction uses 60 degrees.
                curAngle -= data.angle / 2;
                Debug.Log(">>>偏离角度：" + curAngle);
                dir = GetVectorByAngle(curAngle);
                break;
        }
        return dir;
    }

    private Vector3 GetSecChildDir(GameObject obj, int index, ModelData data, float curAngle)
    {
        Vector3 dir = obj.transform.right;//扇形分离，method1：左端方向

        // Child i is the (i+1)th copy, turned 360/pieces further: with 3 pieces child 0 offsets by
        // 120 and child 1 by 240, matching the SetParts rotations.
        float childAngle = curAngle - data.angle / 2 + 360 / partsArr[(int)data.parts] * (index + 1);
        Debug.Log(">>>偏离角度：" + childAngle);
        dir = GetVectorByAngle(childAngle);
        return dir;
    }

    private Vector3 GetVectorByAngle(float angle)
    {
        float rad = Mathf.PI / 180 * angle;
        // Matches transform.right after a y rotation of angle degrees in Unity: 0 gives (1,0,0),
        // 90 gives (0,0,-1).
        Vector3 dir = new Vector3(Mathf.Cos(rad), 0, -Mathf.Sin(rad));//右手系y-z之间旋转
        return dir;
    }

    /// <summary>
    /// Hides the hit sector and rebuilds it from thin slices under a new holder, storing each
    /// slice's outward midpoint direction in child order, then hands them to DoCrushSeparate.
    /// </summary>
    private void DestroyBySeparateSector(GameObject obj, ModelData data)
    {
        // Under 120 degrees the sector becomes halves (90 gives 45-degree slices); from 120 up it
        // is cut into 30-degree slices (240 gives 8).
        int childAngle = data.angle < 120 ? (int)data.angle / 2 : SEPARATE_ANGLE;
        //隐藏原结构
        obj.SetActive(false);

        var emptyPrefab = ResourceManager.LoadPrefab("Prefab/Obstacle/Empty");
        var empty = GameObject.Instantiate(emptyPrefab);
        empty.transform.SetParent(ParentTrans);
        empty.transform.localPosition = obj.transform.localPosition;
        float objAngle = obj.transform.localEulerAngles.y;
        float objCurAngle = data.angle < 120 ? objAngle : objAngle - data.angle;
        //生成子对象
        int childTrueNum = 1;
        Vector3[] dirArr = null;
        if (data.parts == PARTS.NONE)//支持120-360度分离
        {
            // Integer slice count with any remainder dropped: 75 degrees gives 37-degree slices
            // and 2 of them.
            childTrueNum = (int)(data.angle / childAngle);
            dirArr = new Vector3[childTrueNum];
            for (int i = 0; i < childTrueNum; i++)
            {
                GameObject childObj = Singleton<SectorCreater>.Instance.CreateCylinder(width, childAngle, data.thick, false);
                childObj.transform.SetParent(empty.transform);
                childObj.transform.localPosition = Vector3.zero;
                childObj.transform.localRotation = Quaternion.Euler(0, objCurAngle + i * childAngle, 0);
                // Half a slice back from where it starts is its midpoint.
                dirArr[i] = GetVectorByAngle(objCurAngle - childAngle / 2f + i * childAngle);//中点方向
            }

        }
        else//支持360度分离,转换完一圈后的扇形3
        {
            int partNum = partsArr[(int)data.parts];
            childTrueNum = (int)(data.angle / childAngle);
            dirArr = new Vector3[childTrueNum * partNum];

            // Gap between consecutive pieces when the sector is repeated partNum times around the
            // circle.
            float otherAngle = (360 - partNum * data.angle) / partNum;
            for (int j = 0; j < childTrueNum * partNum; j++)
            {
                GameObject childObj = Singleton<SectorCreater>.Instance.CreateCylinder(width, childAngle, data.thick, false);
                childObj.transform.SetParent(empty.transform);
                childObj.transform.localPosition = Vector3.zero;
                // j / childTrueNum is integer division, the piece number, so one gap is added per
                // finished piece: 3 pieces of 60 degrees give slices at 0, 30, 120, 150, 240 and
                // 270.
                childObj.transform.localRotation = Quaternion.Euler(0, objCurAngle + j * childAngle + j / childTrueNum * otherAngle, 0);
                dirArr[j] = GetVectorByAngle(objCurAngle - childAngle / 2f + j * childAngle + j / childTrueNum * otherAngle);
            }
        }
        // The original sector stays hidden here; the coroutine destroys only the holder and its
        // slices.
        StartCoroutine(DoCrushSeparate(ModelType.Sector, empty, dirArr));
    }

    /// <summary>
    /// Runs the same one-second fall as DoCrush on the holder's direct children, pairing child i
    /// with dirArr[i], so children must be added in the order their directions were stored. Any
    /// type other than Sector or Cube leaves the pieces still until the holder is destroyed.
    /// </summary>
    private IEnumerator DoCrushSeparate(ModelType type, GameObject obj, Vector3[] dirArr)
    {
        float spendTime = 0;
        float curHeight = 0;
        float curSpeed = 0;//height初速度为0
        int childNum = obj.transform.childCount;

        while (spendTime < 1)
        {
            if (obj == null)
            {
                break;
            }

            curHeight = curSpeed * Time.fixedDeltaTime + 0.5f * leaveGravity * Mathf.Pow(Time.fixedDeltaTime, 2);
            curSpeed += leaveGravity * Time.fixedDeltaTime;
            switch (type)
            {
                case ModelType.Sector:
                    for (int i = 0; i < childNum; i++)
                    {
                        var tempTrans = obj.transform.GetChild(i);
                        tempTrans.SetRotationZ(30);
                        tempTrans.position += dirArr[i] * Time.fixedDeltaTime * leaveSpeed;
                        tempTrans.position += new Vector3(0, curHeight, 0);
                    }
                    break;
                case ModelType.Cube:
                    for (int i = 0; i < childNum; i++)
                    {
                        var tempTrans = obj.transform.GetChild(i);
                        tempTrans.SetRotationZ(30);
                        // Factors are drawn fresh each step, so every piece jitters around the
                        // base speed instead of keeping one speed.
                        tempTrans.position += dirArr[i] * Time.fixedDeltaTime * leaveSpeed * Random.Range(0.8f, 1.2f);//增加随机性
                        tempTrans.position += new Vector3(0, curHeight * Random.Range(0.9f, 1.1f), 0);
                    }
                    break;
            }

            spendTime += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        if (obj != null)
        {
            Destroy(obj);
        }
        yield return null;
    }

    /// <summary>
    /// Replaces a thick cube with partNum stacks of 2 or 3 thinner cubes, each stack turned evenly
    /// about the y axis and each upper layer turned further at random, then scatters them along
    /// their own right vectors.
    /// </summary>
    private void DestroyBySeparateCube(GameObject obj, ModelData data)
    {
        //隐藏原结构
        obj.SetActive(false);

        var emptyPrefab = ResourceManager.LoadPrefab("Prefab/Obstacle/Empty");
        var empty = GameObject.Instantiate(emptyPrefab);
        empty.transform.SetParent(ParentTrans);
        empty.transform.localPosition = obj.transform.localPosition;
        float curAngle = obj.transform.localEulerAngles.y;

        //生成子对象
        int partNum = partsArr[(int)data.parts];
        int childLayerNum = 2;
        if (data.thick > 2)
        {
            childLayerNum = 3;
        }
        Vector3[] dirArr = new Vector3[partNum * childLayerNum];
        // Integer division: 6 pieces give 60 degrees between stacks.
        float rotAngle = 360 / partNum;

        // Child cubes go through CreateObs with colliders off and index -1.
        var childModel = new ModelData(ModelType.Cube, PARTS.ONE, data.thick / childLayerNum, data.angle, data.width);
        for (int i = 0; i < partNum; i++)
        {
            for (int j = 0; j < childLayerNum; j++)
            {
                GameObject childObj = CreateObs(childModel, -1, true);
                childObj.transform.SetParent(empty.transform);
                // The int overload of Random.Range excludes the top, so each layer level adds 30
                // to 44 degrees more turn.
                childObj.transform.RotateAround(Vector3.zero, Vector3.up, curAngle + rotAngle * i + j * Random.Range(30, 45));
                // Layers sit one layer-thickness apart starting one layer below the holder: thick
                // 3 gives three layers of 1 at -1, 0 and 1; thick 1.5 gives two of 0.75 at -0.75
                // and 0.
                childObj.transform.SetLocalPosY(-data.thick / childLayerNum + data.thick / childLayerNum * j);
                // Read after rotating, so each direction follows its own piece's turn.
                dirArr[i * childLayerNum + j] = childObj.transform.right;
            }
        }
        StartCoroutine(DoCrushSeparate(ModelType.Cube, empty, dirArr));
    }

    /// <summary>
    /// Splits a wide cube into two half-width cubes, the second turned a further 60 to 89 degrees,
    /// both sent out along their right vectors.
    /// </summary>
    private void DestroyBySeparateCubeWidth(GameObject obj, ModelData data)
    {
        //隐藏原结构
        obj.SetActive(false);

        var emptyPrefab = ResourceManager.LoadPrefab("Prefab/Obstacle/Empty");
        var empty = GameObject.Instantiate(emptyPrefab);
        empty.transform.SetParent(ParentTrans);
        empty.transform.localPosition = obj.transform.localPosition;
        float curAngle = obj.transform.localEulerAngles.y;

        //生成子对象
        int childLayerNum = 2;
        Vector3[] dirArr = new Vector3[childLayerNum];

        var childModel = new ModelData(ModelType.Cube, PARTS.ONE, data.thick, data.angle, data.width / 2);
        for (int i = 0; i < childLayerNum; i++)
        {
            GameObject childObj = CreateObs(childModel, -1, true);
            childObj.transform.SetParent(empty.transform);
            childObj.transform.RotateAround(Vector3.zero, Vector3.up, curAngle + i * Random.Range(60, 90));
            // RotateAround also moves the piece; resetting the local position keeps only the turn,
            // so both halves stay at the holder's origin.
            childObj.transform.localPosition = Vector3.zero;
            dirArr[i] = childObj.transform.right;
        }
        StartCoroutine(DoCrushSeparate(ModelType.Cube, empty, dirArr));
    }

    private void DestroyBySeparateCylinder(GameObject obj, ModelData data)
    {
        //隐藏原结构
        obj.SetActive(false);

        var emptyPrefab = ResourceManager.LoadPrefab("Prefab/Obstacle/Empty");
        var empty = GameObject.Instantiate(emptyPrefab);
        empty.transform.SetParent(ParentTrans);
        empty.transform.localPosition = obj.transform.localPosition;
        float curAngle = obj.transform.localEulerAngles.y;

        //生成子对象
        int partNum = partsArr[(int)data.parts];
        Vector3[] dirArr = new Vector3[partNum];
        float rotAngle = 360 / partNum;

        var childModel = new ModelData(ModelType.Cylinder, PARTS.ONE, data.thick, data.angle, data.width);
        for (int i = 0; i < partNum; i++)
        {
            GameObject childObj = CreateObs(childModel, -1, true);
            childObj.transform.SetParent(empty.transform);
            childObj.transform.RotateAround(Vector3.zero, Vector3.up, 45 * i);
            childObj.transform.localPosition = Vector3.zero;
            dirArr[i] = -childObj.transform.up;
        }
    }
}
