/*
 * Stand-in for the native robot program interpreter VR_RBP (GSK .prl programs), which can't be had.
 * Only the entry points Robot.cs calls, written from what Robot.cs sends and reads:
 *  - Compile sends the file name, clears the parser, sends each point declaration Pnnn (8 values)
 *    through RBP_Set_Path_Data, each statement's codes through RBP_InsertParse (row by row, ended
 *    by -1) and the PX slots and integer registers.
 *  - A statement's codes are a leading triple (2, group, op) then operands (2, kind, value),
 *    operators (1, code) and element references (3, 80, slot, index).
 *  - RBP_RunParse runs one row and answers what Robot.Run switches on: 1/2/3 joint/linear/arc
 *    move (target in pathdata, speed in ipdata[0]), 202 WAIT (time in ipdata[2]), 203 DELAY (time
 *    in ipdata[0]), 205 PULSE, 501-503 shifts, 701/702 arc welding; statements the parser does by
 *    itself (DOUT, DIN, registers, labels, jumps, MAIN) answer 0; -1 a malformed statement, -2 a
 *    bad arc, -5 a missing label, -6 no statement to run (END or past the end). nextNUM[0] gets the
 *    row to run next, nextNUM[1] the row just run.
 * Robot.cs binds the decorated export names; Assembly-CSharp.dll.config maps them to these.
 */
#include <stdlib.h>
#include <string.h>

#define MAXPOINT 1000
#define MAXSLOT 100
#define MAXIO 256

typedef struct { int *code; int n; double path[8]; } Row;

static Row *rows;
static int rowCount, rowCap;
static double points[MAXPOINT][8];
static double px[MAXSLOT][6];
static int regR[MAXSLOT], regB[MAXSLOT], regI[MAXSLOT];
static double regD[MAXSLOT];
static int inData[MAXIO], otData[MAXIO];
static int runRow;
static int shiftOn, shiftSlot;
static double arc[3][8];
static double lastTarget[8];
static char runFile[260];

/* the value of an operand (kind, value) */
static double operand(int kind, int v)
{
	if (v < 0) return 0;
	switch (kind)
	{
	case 7: return v < MAXSLOT ? regB[v] : 0;
	case 8: return v < MAXSLOT ? regI[v] : 0;
	case 9: return v < MAXSLOT ? regD[v] : 0;
	case 10: return v < MAXSLOT ? regR[v] : 0;
	case 11: return v < MAXIO ? inData[v] : 0;
	case 15: case 16: case 17: return v;
	}
	return 0;
}

static void store(int kind, int v, double value)
{
	if (v < 0 || v >= MAXSLOT) return;
	switch (kind)
	{
	case 7: regB[v] = (int)value; break;
	case 8: regI[v] = (int)value; break;
	case 9: regD[v] = value; break;
	case 10: regR[v] = (int)value; break;
	}
}

/* operands of a row after its leading triple: each is {tag, a, b, c} */
typedef struct { int tag, a, b, c; } Item;

static int items(const Row *r, Item *out, int max)
{
	int k = 3, n = 0;
	while (k < r->n && n < max)
	{
		Item it = { r->code[k], 0, 0, 0 };
		if (r->code[k] == 2 && k + 2 < r->n) { it.a = r->code[k + 1]; it.b = r->code[k + 2]; k += 3; }
		else if (r->code[k] == 1 && k + 1 < r->n) { it.a = r->code[k + 1]; k += 2; }
		else if (r->code[k] == 3 && k + 3 < r->n) { it.a = r->code[k + 1]; it.b = r->code[k + 2]; it.c = r->code[k + 3]; k += 4; }
		else break;
		out[n++] = it;
	}
	return n;
}

/* the point of a motion operand (with the shift added when it is on), 0 when there is none */
static int point(int num, double *dst)
{
	int i;
	if (num < 0 || num >= MAXPOINT) return 0;
	memcpy(dst, points[num], sizeof(double) * 8);
	if (shiftOn)
		for (i = 0; i < 6; i++) dst[i] += px[shiftSlot][i];
	return 1;
}

static int compare(double a, int op, double b)
{
	switch (op)
	{
	case 50: return a == b;
	case 51: return a >= b;
	case 52: return a <= b;
	case 53: return a > b;
	case 54: return a < b;
	case 55: return a != b;
	}
	return 0;
}

static int findLabel(int lab)
{
	int i;
	for (i = 0; i < rowCount; i++)
		if (rows[i].n >= 6 && rows[i].code[1] == 3 && rows[i].code[2] == 1 && rows[i].code[5] == lab) return i;
	return -1;
}

int RBP_CleanParse(void)
{
	int i;
	for (i = 0; i < rowCount; i++) free(rows[i].code);
	rowCount = 0;
	memset(points, 0, sizeof points);
	memset(px, 0, sizeof px);
	memset(regR, 0, sizeof regR);
	memset(regB, 0, sizeof regB);
	memset(regI, 0, sizeof regI);
	memset(regD, 0, sizeof regD);
	memset(arc, 0, sizeof arc);
	memset(lastTarget, 0, sizeof lastTarget);
	runRow = 0;
	shiftOn = 0;
	return 0;
}

int RBP_Set_RUNFileName(const char *name)
{
	strncpy(runFile, name, sizeof runFile - 1);
	runFile[sizeof runFile - 1] = 0;
	return 0;
}

int RBP_Set_Path_Data(int num, const double *pathdata)
{
	if (num < 0 || num >= MAXPOINT) return -1;
	memcpy(points[num], pathdata, sizeof(double) * 8);
	return 0;
}

/* data: the statement's codes ended by -1; pathdata: an inline point (P*(...)); rowNum: its row */
int RBP_InsertParse(const int *data, const double *pathdata, int rowNum)
{
	int n = 0, i;
	Row r;
	if (rowNum < 0 || rowNum > rowCount) return -1;
	while (data[n] != -1) n++;
	r.code = malloc(sizeof(int) * (n + 1));
	memcpy(r.code, data, sizeof(int) * n);
	r.n = n;
	memcpy(r.path, pathdata, sizeof(double) * 8);
	if (rowCount == rowCap)
	{
		rowCap = rowCap ? rowCap * 2 : 64;
		rows = realloc(rows, sizeof(Row) * rowCap);
	}
	for (i = rowCount; i > rowNum; i--) rows[i] = rows[i - 1];
	rows[rowNum] = r;
	rowCount++;
	return 0;
}

int RBP_Get_RUNROW(void) { return runRow; }

int RBP_Set_RUNROW(int rowNum) { runRow = rowNum; return 0; }

int RBP_GetParse_MOVCPOINT(double *p1, double *p2, double *p3)
{
	memcpy(p1, arc[0], sizeof(double) * 8);
	memcpy(p2, arc[1], sizeof(double) * 8);
	memcpy(p3, arc[2], sizeof(double) * 8);
	return 0;
}

int RBP_RunParse(int runNum, int *nextNUM, int dir, double *pathdata, int *ipdata)
{
	Item it[32];
	int n, i, group, op, next, result = 0;
	const Row *r;
	if (runNum < 0 || runNum >= rowCount) return -6;
	r = &rows[runNum];
	runRow = runNum;
	next = dir == -1 ? runNum - 1 : runNum + 1;
	nextNUM[1] = runNum;
	if (r->n < 3 || r->code[0] != 2) { nextNUM[0] = next; return -1; }
	group = r->code[1];
	op = r->code[2];
	n = items(r, it, 32);
	switch (group)
	{
	case 1: /* MOVJ / MOVL / MOVC: points, V speed, Z accuracy */
	{
		int pts[3], np = 0, inl = 0;
		for (i = 0; i < n; i++)
		{
			if (it[i].tag == 2 && it[i].a == 1 && np < 3) pts[np++] = it[i].b;
			else if (it[i].tag == 2 && it[i].a == 4) ipdata[0] = it[i].b;
			else if (it[i].tag == 2 && it[i].a == 3) ipdata[1] = it[i].b;
			else if (it[i].tag == 1 && it[i].a == 2) inl = 1;
		}
		if (op == 3)
		{
			/* an arc through two points from where the arm stands, or through three */
			int k = 0;
			if (np == 2) memcpy(arc[k++], lastTarget, sizeof(double) * 8);
			else if (np != 3) { result = -2; break; }
			for (i = 0; i < np; i++) point(pts[i], arc[k++]);
			memcpy(pathdata, arc[2], sizeof(double) * 8);
		}
		else if (np > 0) point(pts[0], pathdata);
		else if (inl) memcpy(pathdata, r->path, sizeof(double) * 8);
		else { result = -1; break; }
		memcpy(lastTarget, pathdata, sizeof(double) * 8);
		result = op;
		break;
	}
	case 2: /* DOUT, WAIT, DELAY, DIN, PULSE */
	{
		int io = -1, reg = -1, state = -1, t = 0;
		for (i = 0; i < n; i++)
		{
			if (it[i].tag != 2) continue;
			if (it[i].a == 5 || it[i].a == 11) io = it[i].b;
			else if (it[i].a == 10) reg = it[i].b;
			else if (it[i].a == 12) t = it[i].b;
			else if (it[i].a == 15 || it[i].a == 16) state = it[i].b;
		}
		if (op == 1)
		{
			if (io < 0 || io >= MAXIO || state < 0) { result = -1; break; }
			otData[io] = state;
		}
		else if (op == 2)
		{
			/* WAIT INn ON|OFF [Tt]: met goes on; not met waits out the time, or polls this row again */
			if (io >= 0 && io < MAXIO && state >= 0)
			{
				if (inData[io] == state) break;
				if (t == 0) { next = runNum; break; }
			}
			ipdata[0] = io; ipdata[1] = state; ipdata[2] = t;
			result = 202;
		}
		else if (op == 3) { ipdata[0] = t; result = 203; }
		else if (op == 4)
		{
			if (io < 0 || io >= MAXIO || reg < 0) { result = -1; break; }
			store(10, reg, inData[io]);
		}
		else if (op == 5)
		{
			if (io < 0 || io >= MAXIO) { result = -1; break; }
			ipdata[0] = io; ipdata[1] = t;
			result = 205;
		}
		break;
	}
	case 3: /* LAB, JUMP, #, END, MAIN */
		if (op == 4) { nextNUM[0] = runNum; return -6; }
		if (op == 2)
		{
			int lab = -1, cmp = 0, cond = 1, k = 0;
			double v[2] = { 0, 0 };
			for (i = 0; i < n; i++)
			{
				if (it[i].tag == 2 && it[i].a == 13) lab = it[i].b;
				else if (it[i].tag == 1 && it[i].a == 58) k = 0;
				else if (it[i].tag == 1 && it[i].a >= 50 && it[i].a <= 55) cmp = it[i].a;
				else if (it[i].tag == 2 && k < 2) v[k++] = operand(it[i].a, it[i].b);
			}
			if (k == 1 && cmp == 0) cond = v[0] != 0;
			else if (k == 2) cond = compare(v[0], cmp ? cmp : 50, v[1]);
			if (cond)
			{
				next = findLabel(lab);
				if (next < 0) { nextNUM[0] = runNum + 1; return -5; }
			}
		}
		break;
	case 4: /* INC DEC ADD SUB MUL DIV SET SETE GETE AND OR NOT XOR */
	{
		double a, b = 0;
		if (n < 1) { result = -1; break; }
		if (op == 8 || op == 9)
		{
			/* SETE PXn(m) value / GETE Dn PXn(m) */
			int e = it[0].tag == 3 ? 0 : 1, o = 1 - e;
			if (n < 2 || it[e].tag != 3 || it[e].b < 0 || it[e].b >= MAXSLOT || it[e].c < 0 || it[e].c >= 6) { result = -1; break; }
			if (op == 8) px[it[e].b][it[e].c] = operand(it[o].a, it[o].b);
			else store(it[o].a, it[o].b, px[it[e].b][it[e].c]);
			break;
		}
		a = operand(it[0].a, it[0].b);
		if (n > 1) b = operand(it[1].a, it[1].b);
		switch (op)
		{
		case 1: a += 1; break;
		case 2: a -= 1; break;
		case 3: a += b; break;
		case 4: a -= b; break;
		case 5: a *= b; break;
		case 6: if (b == 0) { result = -1; break; } a /= b; break;
		case 7: a = b; break;
		case 10: a = (int)a & (int)b; break;
		case 11: a = (int)a | (int)b; break;
		case 12: a = n > 1 ? ~(int)b : ~(int)a; break;
		case 13: a = (int)a ^ (int)b; break;
		}
		if (result == 0) store(it[0].a, it[0].b, a);
		break;
	}
	case 5: /* SHIFTON PXn, SHIFTOFF, MSHIFT PXn Pa Pb */
		if (op == 1)
		{
			if (n < 1 || it[0].b < 0 || it[0].b >= MAXSLOT) { result = -1; break; }
			shiftOn = 1; shiftSlot = it[0].b;
		}
		else if (op == 2) shiftOn = 0;
		else if (op == 3)
		{
			double pa[8], pb[8];
			int s = -1, np = 0, pn[2];
			for (i = 0; i < n; i++)
			{
				if (it[i].tag == 2 && it[i].a == 14) s = it[i].b;
				else if (it[i].tag == 2 && it[i].a == 1 && np < 2) pn[np++] = it[i].b;
			}
			if (s < 0 || s >= MAXSLOT || np < 2 || pn[0] < 0 || pn[0] >= MAXPOINT || pn[1] < 0 || pn[1] >= MAXPOINT) { result = -1; break; }
			memcpy(pa, points[pn[0]], sizeof pa);
			memcpy(pb, points[pn[1]], sizeof pb);
			for (i = 0; i < 6; i++) px[s][i] = pb[i] - pa[i];
		}
		if (result == 0) result = 500 + op;
		break;
	case 6: /* Rn = value, PXn = PXa [+|- PXb] */
		if (n < 2 || it[0].tag != 2) { result = -1; break; }
		if (it[0].a == 14)
		{
			double v[6];
			int sign = 1, k;
			if (it[0].b < 0 || it[0].b >= MAXSLOT) { result = -1; break; }
			memset(v, 0, sizeof v);
			for (i = 1; i < n; i++)
			{
				if (it[i].tag == 1) sign = it[i].a == 57 ? -1 : 1;
				else if (it[i].tag == 2 && it[i].a == 14 && it[i].b >= 0 && it[i].b < MAXSLOT)
					for (k = 0; k < 6; k++) v[k] += sign * px[it[i].b][k];
			}
			memcpy(px[it[0].b], v, sizeof v);
		}
		else store(it[0].a, it[0].b, operand(it[1].a, it[1].b));
		break;
	case 7: /* ARCON / ARCOF */
		result = 700 + op;
		break;
	default:
		result = -1;
	}
	nextNUM[0] = next;
	return result;
}

int RBP_Set_IN_Data(int num, int value) { if (num < 0 || num >= MAXIO) return -1; inData[num] = value != 0; return 0; }
int RBP_Get_IN_Data(int num, int *value) { if (num < 0 || num >= MAXIO) return -1; *value = inData[num]; return 0; }
int RBP_Set_OT_Data(int num, int value) { if (num < 0 || num >= MAXIO) return -1; otData[num] = value != 0; return 0; }
int RBP_Get_OT_Data(int num, int *value) { if (num < 0 || num >= MAXIO) return -1; *value = otData[num]; return 0; }

int RBP_Set_PX_Data(int num, const double *data)
{
	if (num < 0 || num >= MAXSLOT) return -1;
	memcpy(px[num], data, sizeof(double) * 6);
	return 0;
}

int RBP_Get_PX_Data(int num, double *data)
{
	if (num < 0 || num >= MAXSLOT) return -1;
	memcpy(data, px[num], sizeof(double) * 6);
	return 0;
}

/* the integer registers: Compile sends Robot's R_data through these */
int RBP_Set_I_Data(int num, int value) { if (num < 0 || num >= MAXSLOT) return -1; regR[num] = value; return 0; }
int RBP_Get_I_Data(int num, int *value) { if (num < 0 || num >= MAXSLOT) return -1; *value = regR[num]; return 0; }
