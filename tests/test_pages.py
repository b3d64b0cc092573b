# 通过 HTTP 测试各页面：像 README 所写的那样用 ./start 启动本站（SQL Server 替身 + stubs/sample.sql）
import datetime, os, re, subprocess, time, unittest, urllib.parse, urllib.request

site = None


def get(page):
    with urllib.request.urlopen('http://127.0.0.1:8080/' + urllib.parse.quote(page, safe='/?=&'), timeout=120) as r:
        return r.read().decode('utf-8')


def setUpModule():
    global site
    site = subprocess.Popen([os.path.join(os.path.dirname(__file__), '..', 'start')])
    for i in range(60):
        try:
            return get('Default3.aspx')
        except OSError:
            time.sleep(1)


def tearDownModule():
    site.terminate()
    site.wait()


def results(query):
    # GPI_Search.aspx 结果表的（序号, 文件 id）
    return [(int(n), int(i)) for n, i in re.findall(r'>(\d+)</td><td[^>]*><a href="t.aspx\?i=(\d+)"', get('GPI_Search.aspx?' + query))]


def ids(query):
    return [i for n, i in results(query)]


class GpiTest(unittest.TestCase):
    def test_default3_answers(self):
        self.assertIn('<form method="post" action="Default3.aspx"', get('Default3.aspx'))

    def test_search_form_lists_years_and_departments(self):
        page = get('GPI.aspx')
        years = re.findall(r'<option value="(\d+)">', page.split('id="dateTime"')[1].split('</select>')[0])
        self.assertEqual(years, ['0'] + [str(y) for y in range(datetime.date.today().year, 1950, -1)])
        departments = re.findall(r'<option value="(\d+)">(.*?)</option>', page.split('id="department"')[1].split('</select>')[0])
        self.assertEqual(departments, [('0', '全部'), ('1', '区政府办公室'), ('2', '区财政局')])

    def test_newest_documents(self):
        page = get('GPI.aspx')
        items = re.findall(r'<a href="(t\d?\.aspx\?i=\d+)" target="_blank">(.*?)</a></td><td[^>]*>\((.*?)\)', page)
        self.assertEqual(items[:3], [('t3.aspx?i=23', '区财政局二〇二三年工作总结', '12-20'), ('t2.aspx?i=22', '财政资金使用情况', '07-08'),
                                     ('t.aspx?i=21', '关于公布二〇二三年度区级部....', '05-06')])
        self.assertEqual(items[4], ('t.aspx?i=18', '2024年第18号计划', '03-28'))
        self.assertEqual([i[0] for i in items[3:]], ['t.aspx?i=%d' % i for i in [20, 18, 17, 16, 15, 14, 13]])
        self.assertEqual(page.count('<tr><td width="263"'), 5)


    def test_search_by_year_department_keyword(self):
        page = get('GPI_Search.aspx?year=2023&deptId=2&keyword=预算')
        self.assertEqual(ids('year=2023&deptId=2&keyword=预算'), [21])
        self.assertIn('<td style="background-color:#ffffff;color:#d30000">区审发〔2023〕8号</td>', page)
        self.assertEqual(ids('year=2024&deptId=0&keyword='), list(range(18, 3, -1)))
        self.assertEqual(ids('year=2023&deptId=2'), [23, 22, 21])
        page = get('GPI_Search.aspx?year=0&deptId=0&keyword=')
        self.assertEqual(page.count('<tr'), 1)
        self.assertIn('序号', page)

    def test_search_by_title_and_ask_code(self):
        self.assertEqual(ids('title=工作总结&askCode=ZJ-2023-03'), [23])
        self.assertEqual(ids('askCode=YS'), [21])
        self.assertEqual(ids('year=2023&deptId=0&keyword=&title=总结&askCode=ZJ'), [23, 20])

    def test_search_by_column_and_its_sub_columns(self):
        self.assertEqual(ids('columnId=2&page=2'), [3, 2, 1, 23, 20, 21])
        self.assertEqual(ids('columnId=1&docType=公民'), [23, 20, 21])

    def test_search_by_column_name_and_doc_type(self):
        self.assertEqual(ids('columnName=财政信息'), [22])
        self.assertEqual(ids('docType=公民'), [23, 20, 21])

    def test_search_pages(self):
        self.assertEqual(results('year=2024&deptId=1&keyword='), list(zip(range(1, 16), range(18, 3, -1))))
        pager = re.findall(r'<a href="/GPI_Search.aspx\?(.*?)">(.*?)</a>', get('GPI_Search.aspx?year=2024&deptId=1&keyword='))
        self.assertIn(('year=2024&amp;deptId=1&amp;keyword=&amp;page=2', '下一页'), pager)
        self.assertEqual(results('year=2024&deptId=1&keyword=&page=2'), [(16, 3), (17, 2), (18, 1)])
        self.assertEqual(results('year=2024&deptId=1&keyword=&page=x'), results('year=2024&deptId=1&keyword='))

    def test_search_page_holds_records_for_hover(self):
        page = get('GPI_Search.aspx?docType=公民')
        self.assertIn('<script type="text/javascript" src="gpi.js">', page)
        self.assertIn('<id>21</id><title>关于公布二〇二三年度区级部门预算执行情况和其他财政收支情况审计结果的公告</title>', page)
        self.assertIn('<keywords>预算审计</keywords><deptId>2</deptId><chanName>工作总结</chanName><Field6>YS-2023-01</Field6>', page)
        self.assertIn('function showRecordInfo_gpi(a)', get('gpi.js'))


    def test_column_list_pages(self):
        page = get('GPI_Search2.aspx?gpiid=3&dept=1')
        self.assertIn('<h3>政府信息公开&gt;规划计划&gt;年度计划</h3>', page)
        self.assertEqual(re.findall(r'<li><a href="t.aspx\?i=(\d+)"', page), [str(i) for i in range(18, 3, -1)])
        self.assertIn('<a href="GPI_Search2.aspx?gpiid=3&amp;dept=1&amp;p=2">下一页</a>', page)
        self.assertEqual(get('GPI_Search2.aspx?gpiid=3&dept=1&p=x'), page)
        page = get('GPI_Search2.aspx?gpiid=3&dept=1&p=2')
        self.assertEqual(re.findall(r'<li><a href="t.aspx\?i=(\d+)"', page), ['3', '2', '1'])
        self.assertIn('<record><id>1</id><title>2024年第1号计划</title><pubtime>2024-03-11</pubtime><code>区政办发〔2024〕1号</code>', page)
        self.assertEqual(re.findall(r'<li><a href="t.aspx\?i=(\d+)"', get('GPI_Search2.aspx?gpiid=4&dept=2')), ['23', '21'])


if __name__ == '__main__':
    unittest.main()
