# 通过 HTTP 测试各页面：像 README 所写的那样用 ./start 启动本站（SQL Server 替身 + stubs/sample.sql）
import datetime, os, re, subprocess, time, unittest, urllib.request

site = None


def get(page):
    with urllib.request.urlopen('http://127.0.0.1:8080/' + page, timeout=120) as r:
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
        self.assertEqual(items[:4], [('t3.aspx?i=23', '区财政局二〇二三年工作总结', '12-20'), ('t2.aspx?i=22', '财政资金使用情况', '07-08'),
                                     ('t.aspx?i=21', '关于公布二〇二三年度区级部....', '05-06'), ('t.aspx?i=18', '2024年第18号计划', '03-28')])
        self.assertEqual([i[0] for i in items[4:]], ['t.aspx?i=%d' % i for i in range(17, 11, -1)])
        self.assertEqual(page.count('<tr><td width="263"'), 5)


if __name__ == '__main__':
    unittest.main()
